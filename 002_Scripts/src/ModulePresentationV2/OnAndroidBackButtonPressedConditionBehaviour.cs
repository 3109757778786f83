/*
 * Builds an OnActionReceived on the lazily created back-button component, creating that component
 * if it does not exist yet.
 */
using Behaviours;
using ConditionsV2;

namespace ModulePresentationV2
{
    public class OnAndroidBackButtonPressedConditionBehaviour : AbstractActiveConditionBehaviour<OnActionReceived>
    {
        protected override IActiveCondition GetCondition()
        {
            return new OnActionReceived(LazySingletonBehaviour<BackButtonPressedBehaviour>.Instance);
        }
    }
}
