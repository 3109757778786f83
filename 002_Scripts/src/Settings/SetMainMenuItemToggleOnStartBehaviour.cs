/*
 * On Start, sets a slider used as a toggle to its maximum when the menu item is stored as unlocked
 * and to its minimum otherwise.
 */
using Attributes;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetMainMenuItemToggleOnStartBehaviour : MonoBehaviour
    {
        [Require, SerializeField] Slider _toggle;
        [Require, SerializeField] MainMenuItemMask _menuItem;
        MainMenuStatusStorageAdapter _statusStorageAdapter = new MainMenuStatusStorageAdapter();

        void Start()
        {
            if (_statusStorageAdapter.IsUnlocked(_menuItem))
            {
                // The value setter raises onValueChanged whenever the value actually changes.
                _toggle.value = _toggle.maxValue;
            }
            else
            {
                _toggle.value = _toggle.minValue;
            }
        }
    }
}
