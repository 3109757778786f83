/*
 * Supplies the active-condition base with a GestureHappenedCondition built around the
 * inspector-assigned gesture reporter, making a new condition on every GetCondition call.
 */
using ConditionsV2;
using UnityEngine;
using Scripts.Gestures.Behaviours;

namespace Scripts.AppFlow.Behaviours
{
    public class GestureHappenedConditionBehaviour : AbstractActiveConditionBehaviour<Conditions.GestureHappenedCondition>
    {
        [SerializeField]
        private AbstractGestureReporterBehaviour _gestureReporter;

        protected override IActiveCondition GetCondition()
        {
            return new Scripts.AppFlow.Conditions.GestureHappenedCondition(_gestureReporter);
        }
    }
}
