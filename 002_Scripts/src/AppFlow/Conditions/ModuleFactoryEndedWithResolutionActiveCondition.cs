/*
 * Active condition that listens to a module factory's Ended event. It evaluates only when the
 * factory ends with the code this condition was built with, and the same code is also given to the
 * base class as its resolution code.
 */
using ModulePresentationV2;

namespace AppFlow.Conditions
{
    public class ModuleFactoryEndedWithResolutionActiveCondition : ConditionsV2.AbstractActiveCondition
    {
        private IModuleFactory _moduleFactory;

        private int _resolutionCode;

        public ModuleFactoryEndedWithResolutionActiveCondition(IModuleFactory moduleFactory, int resolutionCode) : base(resolutionCode)
        {
            _moduleFactory = moduleFactory;
            _moduleFactory.Ended += ModuleFactoryOnEnded;
            _resolutionCode = resolutionCode;
        }

        private void ModuleFactoryOnEnded(object sender, ModuleFactoryEndedEventArgs moduleFactoryEndedEventArgs)
        {
            // Example: built with code 2, an Ended event carrying 1 is ignored and one carrying 2
            // triggers Evaluate.
            if (moduleFactoryEndedEventArgs.ResolutionCode == _resolutionCode)
            {
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if (_moduleFactory != null)
            {
                _moduleFactory.Ended -= ModuleFactoryOnEnded;
            }
        }
    }
}
