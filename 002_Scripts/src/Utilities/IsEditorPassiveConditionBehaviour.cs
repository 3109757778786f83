/*
 * Wraps IsEditorPassiveCondition as a component and returns a new instance from each GetCondition
 * call.
 */
using ConditionsV2;

namespace Utilities
{
    public class IsEditorPassiveConditionBehaviour
        : AbstractPassiveConditionBehaviour
    {
        protected override ICondition GetCondition()
        {
            return new IsEditorPassiveCondition();
        }
    }
}
