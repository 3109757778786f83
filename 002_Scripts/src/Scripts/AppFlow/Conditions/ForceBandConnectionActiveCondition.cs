/*
 * Active condition that evaluates when the singleton connection adapter reports one particular
 * connection state or, when reversed, any other state. It subscribes to the adapter in its
 * constructor and detaches in CleanupConditions.
 */
using AppFlow;
using Scripts.Connection;
using ConditionsV2;
using UnityEngine;
using Scripts.Connection.Behaviours;

namespace Scripts.AppFlow.Conditions
{
    public class ForceBandConnectionActiveCondition : AbstractActiveCondition
    {
        private AbstractConnectionAdapterBehaviour _fbAdapter;

        private ConnectionState _expectedState;

        private bool _reverseCondition;

        public ForceBandConnectionActiveCondition(Connection.ConnectionState expectedState, bool reverseCondition, int resolutionCode = 0)
            : base(resolutionCode)
        {
            _reverseCondition = reverseCondition;
            _expectedState = expectedState;
            // The adapter singleton must exist when the condition is constructed, and the same
            // adapter is kept for the condition's lifetime.
            _fbAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
            _fbAdapter.ConnectionStateChanged += FbAdapter_ConnectionStateChanged;
        }

        private void FbAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            // Example: with expected Connected and reverse false, only a Connected report
            // evaluates; with reverse true, a Disconnected report evaluates and a Connected one is
            // ignored.
            if (_reverseCondition)
            {
                if(e.ConnectionState != _expectedState)
                {
                    Debug.Log("ForceBandConnectionActiveCondition + Connection active condition met ");
                    // Reports that do not match are simply ignored; only matching ones call
                    // Evaluate.
                    Evaluate();
                }
            }
            else if(e.ConnectionState == _expectedState)
            {
                Debug.Log("ForceBandConnectionActiveCondition + Connection active condition met ");
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if(null != _fbAdapter)
            {
                _fbAdapter.ConnectionStateChanged -= FbAdapter_ConnectionStateChanged;
            }
        }
    }
}
