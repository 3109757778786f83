/*
 * Component that builds an ApplicationPlatformCondition from the platform chosen in the inspector,
 * so scenes can gate other conditions by platform.
 */
using UnityEngine;
using ConditionsV2;

namespace ModulePresentationV2
{
    public class ApplicationPlatformConditionBehaviour : AbstractPassiveConditionBehaviour<ApplicationPlatformCondition>
    {
        [SerializeField]
        private RuntimePlatform _expectedPlatform;

        protected override ICondition GetCondition()
        {
            return new ApplicationPlatformCondition(_expectedPlatform);
        }
    }
}
