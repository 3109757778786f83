/*
 * Base for conditions that hold a list of preconditions. Subclasses supply IsMet and their own
 * cleanup, and PreconditionsAreMet hands the list to the injected evaluator. Cleanup cleans every
 * precondition first, then calls CleanupConditions.
 */
using System.Collections.Generic;

namespace ConditionsV2
{
    public abstract class AbstractCondition : ICondition
    {
        
        protected AbstractCondition()
        {
        }

        private IConditionEvaluator _conditionEvaluator;
        public abstract bool IsMet { get; }
        protected abstract void CleanupConditions();
        private readonly List<ICondition> _preconditions = new List<ICondition>();

        protected int PreconditionCount { get { return _preconditions.Count; } }

        protected bool PreconditionsAreMet
        {
            get
            {
                // ConditionEvaluator must be set first. With ConditionEvaluator, an empty list
                // counts as met.
                return _conditionEvaluator.AreConditionsMet(_preconditions);
            }
        }

        public IConditionEvaluator ConditionEvaluator { set { _conditionEvaluator = value; } }

        public void AddPrecondition(ICondition precondition)
        {
            _preconditions.Add(precondition);
        }

        public void Cleanup()
        {
            foreach(ICondition precondition in _preconditions)
            {
                precondition.Cleanup();
            }
            CleanupConditions();
        }

    }
}
