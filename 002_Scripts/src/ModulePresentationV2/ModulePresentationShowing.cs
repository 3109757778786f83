/*
 * Passive condition that is met while the given presentation reports IsShowing; it is read on
 * demand and has nothing to clean up.
 */
using UnityEngine;

namespace ModulePresentationV2
{
    using ConditionsV2;

    public class ModulePresentationShowing : AbstractCondition
    {
        private ModulePresentation _presentation;

        public ModulePresentationShowing(ModulePresentation modulePresentation)
        {
            _presentation = modulePresentation;
        }

        protected override void CleanupConditions()
        {
        }

        public override bool IsMet
        {
            get { return _presentation.IsShowing; }
        }
    }
}
