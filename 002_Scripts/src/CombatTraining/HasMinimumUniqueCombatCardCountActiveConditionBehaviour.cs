/*
 * Inspector wrapper that builds the minimum-unique-card condition, with the assigned combat
 * training menu serving as the card count provider.
 */
using UnityEngine;
using Attributes;
using ConditionsV2;

namespace CombatTraining
{
    public class HasMinimumUniqueCombatCardCountActiveConditionBehaviour : AbstractActiveConditionBehaviour
    {
        [Require]
        [SerializeField]
        private CombatTrainingMenuBehaviour _combatCardCountProvider;

        /// <summary>
        /// Defaults to 1, so without an override the condition is met once any unique card is
        /// counted.
        /// </summary>
        [Require]
        [SerializeField]
        private int _expectedCount = 1;

        protected override IActiveCondition GetCondition()
        {
            return new HasMinimumUniqueCombatCardCountActiveCondition(_combatCardCountProvider, _expectedCount);
        }
    }
}
