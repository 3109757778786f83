/*
 * A component that creates one OnStartActiveCondition on first use and evaluates it when Unity
 * calls Start. GetCondition returns that same instance, so callers hold the very object that Start
 * evaluates.
 */
using ConditionsV2;

namespace Utilities
{
    public class OnStartActiveConditionBehaviour
        : AbstractActiveConditionBehaviour<OnStartActiveCondition>
    {
        private OnStartActiveCondition _startCondition;

        private OnStartActiveCondition StartCondition
        {
            get
            {
                if(_startCondition == null)
                {
                    // Created with the default resolution code of 0.
                    _startCondition = new OnStartActiveCondition();
                }

                return _startCondition;
            }
        }

        private void Start()
        {
            StartCondition.OnStart();
        }

        protected override IActiveCondition GetCondition()
        {
            return StartCondition;
        }
    }
}
