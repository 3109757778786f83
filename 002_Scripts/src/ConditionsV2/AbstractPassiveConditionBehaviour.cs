/*
 * Unity component exposing a passive condition built by the subclass, optionally inverted by the
 * serialized reverse flag. The condition is created by Awake or by the first access to Condition.
 * Creation registers the serialized preconditions with it and installs a ConditionEvaluator. IsMet
 * also checks those same preconditions directly: at least one must be met before the wrapped
 * condition is consulted.
 */
using UnityEngine;
using ConditionsV2;

namespace ConditionsV2
{
    /// <summary>
    /// Typed view of the condition GetCondition built, also when it is reversed; the cast fails if
    /// GetCondition returns a different type.
    /// </summary>
    public abstract class AbstractPassiveConditionBehaviour<T> : AbstractPassiveConditionBehaviour where T : ICondition
    {
        public new T Condition
        {
            get
            {
                var reversed = base.Condition as ReversePassiveCondition;
                return (T)(reversed != null ? reversed.ReversedCondition : base.Condition);
            }
        }
    }

    public abstract class AbstractPassiveConditionBehaviour : MonoBehaviour, ICondition
    {
        [SerializeField] 
        private AbstractPassiveConditionBehaviour[] _preconditions;
        [SerializeField]
        private bool _reverse;
        
        private ICondition _condition = null;
        public ICondition Condition
        {
            get
            {
                if (_condition == null)
                {
                    InitializeCondition();
                }
                return _condition;
            }


        }

        void Awake()
        {
            if (_condition == null)
            {
                InitializeCondition();
            }
        }

        public void AddPrecondition(ICondition precondition)
        {
            Condition.AddPrecondition(precondition);
        }

        public void Cleanup()
        {
            Condition.Cleanup();
        }

        public bool IsMet
        {
            get
            {
                // Any-of rule: with preconditions A false and B true, B passes and the condition
                // decides. With both false, the result is false and the condition is not
                // consulted. A missing or empty array goes straight to the condition.
                if (_preconditions != null && _preconditions.Length > 0)
                {
                    for (int i = 0; i < _preconditions.Length; i++)
                    {
                        if (_preconditions[i].IsMet)
                        {
                            return Condition.IsMet;
                        }
                    }
                    return false;
                }
                return Condition.IsMet;
            }
        }

        public IConditionEvaluator ConditionEvaluator { set { Condition.ConditionEvaluator = value; } }

        protected abstract ICondition GetCondition();

        /// <summary>
        /// Reversal wraps the subclass condition; the typed Condition property gives the wrapped
        /// one.
        /// </summary>
        public ICondition GetNewCondition()
        {
            if (_reverse)
            {
                // Preconditions added later go into the wrapper's own list, not into the inner
                // condition.
                return new ReversePassiveCondition(GetCondition());
            }
            else
            {
                return GetCondition();
            }
        }

        private void InitializeCondition()
        {
            _condition = GetNewCondition();
            InitializeConditionDependencies();
        }

        private void InitializeConditionDependencies()
        {
            if (_preconditions != null)
            {
                foreach (AbstractPassiveConditionBehaviour condition in _preconditions)
                {
                    var newCondition = condition;
                    // Each precondition is added as the behaviour itself, not as its inner
                    // condition, so its own preconditions and reversal still apply when it is
                    // evaluated.
                    AddPrecondition(newCondition);
                }
            }

            // Setting the evaluator goes through Condition, which passes it on to the inner
            // condition when the condition is reversed.
            ConditionEvaluator = new ConditionEvaluator();
        }

        /// <summary>
        /// Same any-of rule as IsMet, for callers that hold only an array: null or empty returns
        /// true, otherwise true as soon as one precondition is met.
        /// </summary>
        public static bool ArePreconditionsMet(AbstractPassiveConditionBehaviour[] preconditions)
        {
            if (preconditions != null && preconditions.Length > 0)
            {
                for (int i = 0; i < preconditions.Length; i++)
                {
                    if (preconditions[i].IsMet)
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }
    }
}
