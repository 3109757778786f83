/*
 * Active condition component whose StartManuallyCondition is started in Unity's Start.
 */
using ConditionsV2;
using ModulePresentationV2;
using UnityEngine;

namespace AppFlow.Conditions
{
    public class OnStartConditionBehaviour : AbstractActiveConditionBehaviour<StartManuallyCondition>
    {
        protected override IActiveCondition GetCondition()
        {
            return new StartManuallyCondition();
        }

        private void Start()
        {
            // Because this runs in Start rather than Awake, components that subscribe to Met in
            // their Awake are already registered.
            Condition.Start();
        }
    }
}
