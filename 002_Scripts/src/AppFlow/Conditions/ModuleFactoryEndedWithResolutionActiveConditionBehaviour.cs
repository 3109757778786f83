/*
 * Builds a ModuleFactoryEndedWithResolutionActiveCondition for the required module factory.
 */
using Attributes;
using ConditionsV2;
using ModulePresentationV2;
using UnityEngine;

namespace AppFlow.Conditions
{
    public class ModuleFactoryEndedWithResolutionActiveConditionBehaviour : AbstractActiveConditionBehaviour
    {
        [SerializeField]
        private ConditionResolution _expectedResolution;

        [SerializeField]
        [Require]
        private AbstractModuleFactoryBehaviour _moduleFactory;

        protected override IActiveCondition GetCondition()
        {
            // The ConditionResolution value is cast to int and serves as both the matched code and
            // the resolution code.
            return new ModuleFactoryEndedWithResolutionActiveCondition(_moduleFactory, (int)_expectedResolution);
        }
    }
}
