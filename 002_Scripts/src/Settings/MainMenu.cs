/*
 * Binds a menu item component to one serialized enum flag. It reads and writes that flag's unlock
 * and reveal state through an IMenuStatusStorage supplied by a subclass. MainMenuItemBehaviour
 * supplies a MainMenuStatusStorageAdapter, created once per item on first use.
 */
using System;
using UnityEngine;
using UI;
using Scripts.SoundEffects;
using UnityEngine.EventSystems;

namespace Settings
{
    public abstract class GenericMenuItemBehaviour<MenuItemMaskEnum> : AbstractMenuItemBehaviour
        where MenuItemMaskEnum : struct, IConvertible
    {

        [SerializeField] private MenuItemMaskEnum _menuItemMask;

        protected abstract IMenuStatusStorage<MenuItemMaskEnum> MenuStatusAdapter { get; }

        public override bool IsUnlocked {
            get { return MenuStatusAdapter.IsUnlocked(_menuItemMask); }
            set {
                // The visual state is updated before the value is stored. It changes even when no
                // unlock mask exists and the write is dropped.
                SetVisualUnlockStatus(value);
                MenuStatusAdapter.SetUnlocked(_menuItemMask, value);
            }
        }

        public override bool WasRevealed {
            get { return MenuStatusAdapter.WasRevealed(_menuItemMask); }
            set { MenuStatusAdapter.SetWasRevealed(_menuItemMask, value); }
        }
    }


    public class MainMenuItemBehaviour : GenericMenuItemBehaviour<MainMenuItemMask> {

        #region Adapter

        private IMenuStatusStorage<MainMenuItemMask> _adapter;

        protected override IMenuStatusStorage<MainMenuItemMask> MenuStatusAdapter {
            get {
                if (_adapter == null) {
                    _adapter = new MainMenuStatusStorageAdapter();
                }
                return _adapter;
            }
        }

        #endregion Adapter
    }
}
