/*
 * Inspector wrapper that creates the swap-help passive condition around the assigned
 * first-combat-training settings adapter.
 */
using ConditionsV2;
using UnityEngine;
using Attributes;

namespace CombatTraining
{
    public class HasSeenSwapHelpPassiveConditionBehaviour : AbstractPassiveConditionBehaviour
    {
        [Require]
        [SerializeField]
        private HasSeenWeaponSwapHelpSettingsAdapterBehaviour _firstCombatTrainingSettings;

        /// <summary>
        /// Each call returns a new condition bound to the same adapter.
        /// </summary>
        protected override ICondition GetCondition()
        {
            return new HasSeenSwapHelpPassiveCondition(_firstCombatTrainingSettings);
        }
    }
}
