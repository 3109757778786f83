/*
 * An active condition whose OnStart method runs the base Evaluate. Something must call OnStart for
 * it to evaluate, and it has no cleanup.
 */
using ConditionsV2;

namespace Utilities
{
    public class OnStartActiveCondition : AbstractActiveCondition
    {
        public OnStartActiveCondition(int resolutionCode = 0) 
            : base(resolutionCode)
        {
        }

        public void OnStart()
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
        }
    }
}
