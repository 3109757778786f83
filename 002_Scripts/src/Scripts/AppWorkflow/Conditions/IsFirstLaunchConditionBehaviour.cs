/*
 * Builds an IsFirstLaunchCondition from the required LaunchCountProviderBehaviour, which serves as
 * its ILaunchCountProvider.
 */
using Attributes;
using ConditionsV2;
using Scripts.RateMeDialog;
using UnityEngine;

namespace Scripts.AppWorkflow.Conditions
{
    public class IsFirstLaunchConditionBehaviour : AbstractPassiveConditionBehaviour<IsFirstLaunchCondition>
    {
        [Require]
        [SerializeField]
        private LaunchCountProviderBehaviour _launchCountProvider;

        protected override ICondition GetCondition()
        {
            return new IsFirstLaunchCondition(_launchCountProvider);
        }
    }
}
