/*
 * Active condition that evaluates when a given presentation ends with one expected resolution
 * code; it subscribes in the constructor, and CleanupConditions removes that subscription.
 */
using ConditionsV2;

namespace ModulePresentationV2
{
    public class ModulePresentationEnded : AbstractActiveCondition
    {
        private int _expectedCode;
        private ModulePresentation _presentation;

        /// <summary>
        /// expectedCode filters endings, so 0 matches End(0) but not End(1); resolutionCode is
        /// passed to the base separately.
        /// </summary>
        public ModulePresentationEnded(ModulePresentation presentation, int expectedCode = 0, int resolutionCode = 0) : base(resolutionCode)
        {
            _presentation = presentation;
            _presentation.Ended += HandleEnded;
            _expectedCode = expectedCode;
        }

        private void HandleEnded(object sender, ModuleEndedEventArgs e)
        {
            if (e.ResolutionCode == _expectedCode)
            {
                UnityEngine.Debug.Log("ModulePresentationEnded + Should evaluate");
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if (_presentation != null)
            {
                _presentation.Ended -= HandleEnded;
            }
        }
    }
}
