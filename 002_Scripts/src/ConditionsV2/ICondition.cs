/*
 * Condition contract with a met flag, a write-only evaluator to inject, attachable preconditions
 * and cleanup.
 */
namespace ConditionsV2
{
    public interface ICondition
    {
        bool IsMet { get; }

        IConditionEvaluator ConditionEvaluator { set; }

        void AddPrecondition(ICondition precondition);

        void Cleanup();
    }
}
