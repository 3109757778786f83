/*
 * A condition met when Debug.isDebugBuild is false. It is never met in the editor, where that flag
 * is true.
 */
using ConditionsV2;
using UnityEngine;

namespace Utilities
{
    public class IsReleaseBuildPassiveCondition : AbstractCondition
    {
        public override bool IsMet
        {
            get
            {
                return !Debug.isDebugBuild;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
