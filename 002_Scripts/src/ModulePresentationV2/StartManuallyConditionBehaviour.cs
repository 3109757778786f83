/*
 * Inspector wrapper that builds a StartManuallyCondition and exposes StartCondition, which calls
 * Start on the condition it holds.
 */
using ConditionsV2;

namespace ModulePresentationV2
{
    public class StartManuallyConditionBehaviour : AbstractActiveConditionBehaviour<StartManuallyCondition>
    {
        protected override IActiveCondition GetCondition()
        {
            return new StartManuallyCondition();
        }
        public void StartCondition()
        {
            Condition.Start();
        }
    }
}
