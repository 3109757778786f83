/*
 * Component wrapper that returns a new IsReleaseBuildPassiveCondition from each GetCondition call.
 */
using ConditionsV2;

namespace Utilities
{
    public class IsReleaseBuildPassiveConditionBehaviour
        : AbstractPassiveConditionBehaviour
    {
        protected override ICondition GetCondition()
        {
            return new IsReleaseBuildPassiveCondition();
        }
    }
}
