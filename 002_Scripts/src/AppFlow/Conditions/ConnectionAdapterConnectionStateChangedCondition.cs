/*
 * Active condition that subscribes to a connection adapter when it is built. It calls Evaluate
 * whenever the adapter reports a change into the required connection state and ignores changes
 * into any other state. CleanupConditions removes the subscription.
 */
using Scripts.Connection;

namespace AppFlow.Conditions
{
    public class ConnectionAdapterConnectionStateChangedCondition : ConditionsV2.AbstractActiveCondition
    {
        private ConnectionState _requiredConnectionState;

        private IConnectionAdapter _connectionAdapter;

        public ConnectionAdapterConnectionStateChangedCondition(ConnectionState requiredConnectionState, IConnectionAdapter connectionAdapter, int resolutionCode = 0) : base(resolutionCode)
        {
            _requiredConnectionState = requiredConnectionState;
            _connectionAdapter = connectionAdapter;
            // The subscription happens in the constructor, so the adapter must be non-null when
            // the condition is created.
            _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
        }

        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            if (_requiredConnectionState == e.ConnectionState)
            {
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
            }
        }
    }
}
