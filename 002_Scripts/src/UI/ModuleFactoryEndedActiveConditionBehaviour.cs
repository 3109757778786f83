/*
 * Component that gives its base a new ModuleFactoryEndedActiveCondition for the serialized module
 * factory, using the default resolution code 0.
 */
using UnityEngine;
using ConditionsV2;
using Attributes;

namespace UI
{
    public class ModuleFactoryEndedActiveConditionBehaviour: AbstractActiveConditionBehaviour<ModuleFactoryEndedActiveCondition>
    {
        [Require]
        [SerializeField]
        private ModulePresentationV2.AbstractModuleFactoryBehaviour _moduleFactory;

        protected override IActiveCondition GetCondition()
        {
            return new ModuleFactoryEndedActiveCondition(_moduleFactory);
        }
    }
}
