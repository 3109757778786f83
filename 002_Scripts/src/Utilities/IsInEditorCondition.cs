/*
 * A condition that is met exactly when the code runs inside the Unity editor; it has nothing to
 * clean up.
 */
using ConditionsV2;
using UnityEngine;

namespace Utilities
{
    class IsInEditorCondition : AbstractCondition
    {
        public IsInEditorCondition()
            :base()
        {
        }

        public override bool IsMet
        {
            get
            {
                return Application.isEditor;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
