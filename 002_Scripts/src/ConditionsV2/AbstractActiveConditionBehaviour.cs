/*
 * Unity component that wraps an active condition built by the subclass's GetCondition and exposes
 * it through the same interface. The condition is created by Awake or by the first access to
 * Condition, whichever comes first. Creation adds the serialized preconditions, applies the
 * serialized resolution as ResolutionCode and installs a ConditionEvaluator. The generic subclass
 * adds only a typed view of Condition.
 */
using UnityEngine;

namespace ConditionsV2
{
    public abstract class AbstractActiveConditionBehaviour<T> : AbstractActiveConditionBehaviour where T : IActiveCondition
    {
        public new T Condition
        {
            get
            {
                // The cast throws InvalidCastException if GetCondition returned a different type.
                return (T)base.Condition;
            }
        }
    }

    public abstract class AbstractActiveConditionBehaviour : MonoBehaviour,IActiveCondition
    {
        [SerializeField]
        private AbstractPassiveConditionBehaviour[] _preconditions;
        [SerializeField] 
        private ConditionResolution _resolution;
        

        public event System.EventHandler<ConditionMetEventArgs> Met
        {
            add
            {
                // Adding a handler reads Condition, which builds the condition if needed, so other
                // components can subscribe before this component's Awake.
                Condition.Met += value;
            }
            remove
            {
                // Removal checks the field rather than the property, so unsubscribing never
                // creates a condition.
                if (_condition != null)
                {
                    _condition.Met -= value;
                }
            }
        }

        protected abstract IActiveCondition GetCondition();

        private IActiveCondition _condition = null;
        public IActiveCondition Condition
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

        private void InitializeCondition()
        {
            _condition = GetCondition();
            InitializeConditionDependencies();
        }

        private void InitializeConditionDependencies()
        {
            if (_preconditions != null)
            {
                foreach (AbstractPassiveConditionBehaviour condition in _preconditions)
                {
                    var newCondition = condition;
                    AddPrecondition(newCondition);
                }
            }

            // The serialized value overwrites whatever resolution code GetCondition set.
            Condition.ResolutionCode = (int) _resolution;

            ConditionEvaluator = new ConditionEvaluator();
        }

        public bool IsMet { get { return Condition.IsMet; } }
        public int ResolutionCode { get { return Condition.ResolutionCode; } set { Condition.ResolutionCode = value; } }
        public IConditionEvaluator ConditionEvaluator { set { Condition.ConditionEvaluator = value; } }

        public void AddPrecondition(ICondition precondition)
        {
            Condition.AddPrecondition(precondition);
        }

        public void Cleanup()
        {
            Condition.Cleanup();
        }

        void OnDestroy()
        {
            Cleanup();
        }
    }
}
