/*
 * Passive condition that is met once the stored first-combat-training flag is false. The value is
 * read from the settings adapter on every IsMet access, and there are no subscriptions to clean
 * up.
 */
using UnityEngine;
using ConditionsV2;

namespace CombatTraining
{
    public class HasSeenSwapHelpPassiveCondition : AbstractCondition
    {
        private HasSeenWeaponSwapHelpSettingsAdapterBehaviour _settingsAdapter;

        public HasSeenSwapHelpPassiveCondition(HasSeenWeaponSwapHelpSettingsAdapterBehaviour settingsAdapter)
        {
            _settingsAdapter = settingsAdapter;
        }

        public override bool IsMet
        {
            get {
                // The adapter's getter defaults to true, so with nothing stored IsMet is false.
                // Each read also writes a log line.
                Debug.Log ("HasSeenSwapHelpPassiveCondition + is met: " + !_settingsAdapter.IsFirstCombatTraining);
                return !_settingsAdapter.IsFirstCombatTraining;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
