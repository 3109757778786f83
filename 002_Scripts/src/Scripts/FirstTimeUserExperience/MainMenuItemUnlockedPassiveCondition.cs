/*
 * Passive condition that is met when the stored main menu status marks the given menu item as
 * unlocked. It creates its own storage adapter and queries it on every IsMet read, so no
 * subscriptions need cleaning up.
 */
using Settings;
using ConditionsV2;

namespace Scripts.FirstTimeUserExperience
{
    public class MainMenuItemUnlockedPassiveCondition : AbstractCondition
    {
        private MainMenuItemMask _menuItem;
        private MainMenuStatusStorageAdapter _menuUnlock;
        
        public MainMenuItemUnlockedPassiveCondition(MainMenuItemMask menuItem)
        {
            _menuItem = menuItem;
            _menuUnlock = new MainMenuStatusStorageAdapter();
        }

        public override bool IsMet
        {
            get
            {
                return _menuUnlock.IsUnlocked(_menuItem);
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
