/*
 * Condition that inverts another: IsMet negates the wrapped result, and the evaluator is passed
 * through to the wrapped condition. Cleanup cleans this wrapper's own preconditions before the
 * wrapped one.
 */
using System.Collections.Generic;

namespace ConditionsV2
{
    public class ReversePassiveCondition : ICondition
    {
        private ICondition _condition;
        private readonly List<ICondition> _preconditions = new List<ICondition>();

        public ReversePassiveCondition(ICondition condition)
        {
            _condition = condition;
        }

        public ICondition ReversedCondition
        {
            get { return _condition; }
        }

        public bool IsMet
        {
            get
            {
                return !_condition.IsMet;
            }
        }

        public IConditionEvaluator ConditionEvaluator
        {
            set
            {
                _condition.ConditionEvaluator = value;
            }
        }

        public void AddPrecondition(ICondition precondition)
        {
            // Stored here only; IsMet does not consult this list.
            _preconditions.Add(precondition);
        }

        public void Cleanup()
        {
            foreach(ICondition precondition in _preconditions)
            {
                precondition.Cleanup();
            }
            _condition.Cleanup();
        }
    }
}
