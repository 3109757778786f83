/*
 * Treats a slider as an on/off toggle for a main menu item's unlock state and writes that state
 * through a MainMenuStatusStorageAdapter on every value change.
 */
using Attributes;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetMainMenuItemLockStatusOnToggleChangedBehaviour : MonoBehaviour
    {
        [SerializeField, Require] Slider _toggle;
        [SerializeField, Require] MainMenuItemMask _menuItem;
        MainMenuStatusStorageAdapter _unlockStatusStorageAdapter = new MainMenuStatusStorageAdapter();

        void Awake()
        {
            _toggle.onValueChanged.AddListener(ToggleValueChanged);
        }

        void ToggleValueChanged(float newValue)
        {
            // Max raises negative values to 0, so any value at or below zero locks the item. Any
            // value that NearlyEqual does not match to 0, such as 1, unlocks it.
            if (Mathf.Max(newValue, 0f).NearlyEqual(0f))
            {
                _unlockStatusStorageAdapter.SetUnlocked(_menuItem, false);
            }
            else
            {
                _unlockStatusStorageAdapter.SetUnlocked(_menuItem, true);
            }
        }

        void OnDestroy()
        {
            if (_toggle != null)
            {
                _toggle.onValueChanged.RemoveListener(ToggleValueChanged);
            }
        }
    }
}
