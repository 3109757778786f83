/*
 * Component that builds a ModulePresentationShowing condition from the referenced presentation
 * behaviour; the reference must be set before the condition is first created.
 */
using UnityEngine;

namespace ModulePresentationV2
{
    using ConditionsV2;

    public class ModulePresentationShowingConditionBehaviour : AbstractPassiveConditionBehaviour<ModulePresentationShowing>
    {
        [SerializeField]
        private ModulePresentationBehaviour _presentation;
        protected override ICondition GetCondition()
        {
            return new ModulePresentationShowing(_presentation.ModulePresentation);
        }
    }
}
