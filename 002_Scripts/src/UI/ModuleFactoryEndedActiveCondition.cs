/*
 * Active condition that runs Evaluate each time the given module factory raises Ended. It
 * subscribes in the constructor and unsubscribes in CleanupConditions, so each instance follows
 * one factory.
 */
using UnityEngine;
using Attributes;
using ModulePresentationV2;
using ConditionsV2;

namespace UI
{
    public class ModuleFactoryEndedActiveCondition : AbstractActiveCondition
    {
        IModuleFactory _moduleFactory;

        public ModuleFactoryEndedActiveCondition(IModuleFactory moduleFactory, int resolutionCode = 0): base(resolutionCode)
        {
            _moduleFactory = moduleFactory;
            _moduleFactory.Ended += ModuleFactory_Ended;
        }

        void ModuleFactory_Ended(object sender, ModuleFactoryEndedEventArgs e)
        {
            Evaluate();
        }
            
		protected override void CleanupConditions () {
			if (_moduleFactory != null) {
				_moduleFactory.Ended -= ModuleFactory_Ended;
			}
		}
    }
}
