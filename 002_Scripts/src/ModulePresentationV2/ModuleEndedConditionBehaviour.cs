/*
 * Component that builds a ModulePresentationEnded condition for the referenced presentation,
 * passing the expected resolution as an integer code and 0 as the last argument.
 */
using UnityEngine;

namespace ModulePresentationV2
{
    using ConditionsV2;

    public class ModuleEndedConditionBehaviour : AbstractActiveConditionBehaviour<ModulePresentationEnded>
    {
        [SerializeField] private ModulePresentationBehaviour _modulePresentation;
        [SerializeField] private ConditionResolution _expectedResolution;

        protected override IActiveCondition GetCondition()
        {
            int resolutionCode = (int)_expectedResolution;
            return new ModulePresentationEnded(_modulePresentation.ModulePresentation, resolutionCode, 0);
        }
    }
}
