/*
 * Condition met only when the running platform equals the one given at construction; it has
 * nothing to clean up.
 */
using UnityEngine;
using ConditionsV2;

namespace ModulePresentationV2
{
    public class ApplicationPlatformCondition : AbstractCondition
    {
        private RuntimePlatform _expectedPlatform;

        public ApplicationPlatformCondition(RuntimePlatform expectedPlatform)
        {
            _expectedPlatform = expectedPlatform;
        }

        public override bool IsMet
        {
            get
            {
                return _expectedPlatform == Application.platform;
            }
        }

        protected override void CleanupConditions()
        {

        }
    }
}
