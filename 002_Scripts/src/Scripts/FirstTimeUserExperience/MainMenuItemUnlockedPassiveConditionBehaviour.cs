/*
 * Inspector wrapper that creates the unlocked-menu-item condition for the serialized menu item.
 */
using UnityEngine;
using ConditionsV2;

namespace Scripts.FirstTimeUserExperience
{
    public class MainMenuItemUnlockedPassiveConditionBehaviour : AbstractPassiveConditionBehaviour
    {
        /// <summary>
        /// global:: makes Settings resolve from the root namespace instead of relative to the
        /// enclosing Scripts namespace.
        /// </summary>
        [SerializeField]
        private global::Settings.MainMenuItemMask _menuItem;

        protected override ICondition GetCondition()
        {
            return new MainMenuItemUnlockedPassiveCondition(_menuItem);
        }
    }
}
