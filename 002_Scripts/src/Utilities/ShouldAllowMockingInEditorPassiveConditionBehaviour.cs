/*
 * Condition behaviour that passes the serialized EditorMockPrefManagerBehaviour, as the manager
 * the condition reads, into a new ShouldAllowMockingInEditorPassiveCondition on each GetCondition
 * call.
 */
using ConditionsV2;
using Settings;

namespace Utilities
{
    public class ShouldAllowMockingInEditorPassiveConditionBehaviour
        : AbstractPassiveConditionBehaviour
    {
        [Attributes.Require]
        [UnityEngine.SerializeField]
        EditorMockPrefManagerBehaviour _mockPrefManager;

        protected override ICondition GetCondition()
        {
            return new ShouldAllowMockingInEditorPassiveCondition(
                _mockPrefManager);
        }
    }
}
