/*
 * Builds a first-run step condition for the step chosen in the inspector, captured when the
 * condition is created.
 */
using ConditionsV2;
using UnityEngine;

namespace Settings
{
    public class IsFTUEStepCompleteConditionBehaviour : AbstractPassiveConditionBehaviour<IsFTUEStepCompleteCondition>
    {
        [SerializeField]
        private FTUEProgressMask _ftueStep;

        protected override ICondition GetCondition()
        {
            return new IsFTUEStepCompleteCondition(_ftueStep);
        }
    }
}
