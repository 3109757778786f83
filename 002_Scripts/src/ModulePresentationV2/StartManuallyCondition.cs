/*
 * Active condition with no event source: it evaluates when code calls Start, letting a script
 * decide when it is met.
 */
using ConditionsV2;
using UnityEngine;
using Util;

namespace ModulePresentationV2
{
    public class StartManuallyCondition : AbstractActiveCondition
    {
        public StartManuallyCondition(int resolutionCode = 0) : base(resolutionCode)
        {
        }

        public void Start()
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
        }
    }
}
