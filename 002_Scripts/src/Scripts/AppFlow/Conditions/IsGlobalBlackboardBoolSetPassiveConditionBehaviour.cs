/*
 * Creates an IsGlobalBlackboardBoolSetPassiveCondition for the serialized name, which must match a
 * bool variable on a global blackboard.
 */
using ConditionsV2;
using NodeCanvas.Framework;
using UnityEngine;

namespace Scripts.AppFlow.Conditions
{
    public class IsGlobalBlackboardBoolSetPassiveConditionBehaviour : AbstractPassiveConditionBehaviour<IsGlobalBlackboardBoolSetPassiveConditionBehaviour>
    {
        [SerializeField]
        private string _booleanName;

        protected override ICondition GetCondition()
        {
            return new IsGlobalBlackboardBoolSetPassiveCondition(_booleanName);
        }
    }
}
