/*
 * On Start, writes an inspector-set unlocked flag for one main menu item through a
 * MainMenuStatusStorageAdapter that is created on first access.
 */
using UnityEngine;

namespace Settings
{
    public class SetMenuItemLockStatusOnStartBehaviour : MonoBehaviour
    {
        MainMenuStatusStorageAdapter _adapter;
        [SerializeField] MainMenuItemMask _maskIndex;
        [SerializeField] bool _isUnlocked;

        /// <summary>
        /// Typed as IMenuStatusStorage, so this component relies only on that interface's
        /// SetUnlocked.
        /// </summary>
        IMenuStatusStorage<MainMenuItemMask> Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    _adapter = new MainMenuStatusStorageAdapter();
                }
                return _adapter;
            }
        }

        void Start()
        {
            Adapter.SetUnlocked(_maskIndex, _isUnlocked);
        }
    }
}
