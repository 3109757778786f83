using System;
using UnityEngine;
using Utilities;
using Scripts.Connection;

namespace Connection.Behaviours
{
    /// <summary>
    /// Concrete Singleton behaviour that allows access to the connection state monitor of the current app
    /// </summary>
    public class ForceBandConnectionStateMonitorBehaviour : SingletonBehaviour<ForceBandConnectionStateMonitorBehaviour>, IConnectionReporter
    {
        /// <summary>
        /// Event raised when the connection state has changed
        /// </summary>
        public event EventHandler<ConnectionEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Holds the connection adapter
        /// </summary>
        [SerializeField, Attributes.Require]
        private ForceBandConnectionAdapterBehaviour _connectionAdapter;

        /// <summary>
        /// Raises the awake event and subscribes to events
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            // _connectionAdapter is dereferenced without a check, so the required inspector
            // reference must be assigned before Awake.
            _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
        }

        /// <summary>
        /// Forces the connection adapter connection state changed event
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            // The event is re-raised with the monitor as sender, so listeners see this behaviour
            // rather than the adapter.
            if (ConnectionStateChanged != null)
                ConnectionStateChanged(this, e);
        }

        /// <summary>
        /// Raises the destroy event and unsubscribes from events
        /// </summary>
        public override void OnDestroy()
        {
            // Here the base OnDestroy runs before unsubscribing. The null check also covers an
            // adapter already destroyed, which Unity's == reports as null.
            base.OnDestroy();
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
            }
        }
    }
}
