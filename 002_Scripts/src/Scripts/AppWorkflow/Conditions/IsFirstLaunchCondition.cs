/*
 * Passive condition that is met while the launch count provider reports at most one launch, so
 * both 0 and 1 count as a first launch.
 */
using ConditionsV2;
using Scripts.RateMeDialog;
using UnityEngine;

namespace Scripts.AppWorkflow.Conditions
{
    public class IsFirstLaunchCondition : AbstractCondition
    {
        private ILaunchCountProvider _launchCountProvider;

        public IsFirstLaunchCondition(ILaunchCountProvider launchCountProvider)
        {
            _launchCountProvider = launchCountProvider;
        }

        public override bool IsMet
        {
            get
            {
                // The result is logged on every query, so each IsMet read writes a console line.
                Debug.Log("IsFirstLaunchCondition + Is met: " + (_launchCountProvider.LaunchCount <= 1));
                return _launchCountProvider.LaunchCount <= 1;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
