/*
 * Condition behaviour that supplies a new IsInEditorCondition each time GetCondition is called.
 */
using ConditionsV2;

namespace Utilities
{
    public class IsInEditorConditionBehaviour :
        AbstractPassiveConditionBehaviour<IsInEditorConditionBehaviour>
    {
        protected override ICondition GetCondition()
        {
            return new IsInEditorCondition();
        }
    }
}
