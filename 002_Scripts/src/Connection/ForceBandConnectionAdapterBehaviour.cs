using UnityEngine;
using System;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;
using Connection.Behaviours;

namespace Connection
{
    /// <summary>
    /// Concrete behaviour that holds and exposes a ForceBandConnectionAdapter
    /// </summary>
    public class ForceBandConnectionAdapterBehaviour : AbstractConnectionAdapterBehaviour
    {
        /// <summary>
        /// Event raised when the state of the connection has changed
        /// </summary>
        public override event EventHandler<ConnectionEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Event raised when a ForceBand has been found in the environment
        /// </summary>
        public override event EventHandler<ToyDiscoveredEventArgs> ToyDiscovered;

        /// <summary>
        /// Event raised when connection is dropped without warning
        /// </summary>
        public override event EventHandler<System.EventArgs> AccidentalDisconnect;
        /// <summary>
        /// Relayed from the inner adapter like the other connection events.
        /// </summary>
        public override event EventHandler<System.EventArgs> ToyCorrupted;

        /// <summary>
        /// Name preference manager used to keep track of which toys we've connected to before
        /// </summary>
        [Attributes.Require]
        [SerializeField]
        private MyForceBandNamePrefManagerBehaviour _namePrefManager;

        /// <summary>
        /// The proximity provider used to check for distance
        /// </summary>
        [Attributes.Require]
        [SerializeField]
        private ProximityProviderBehaviour _proximityProvider;

        /// <summary>
        /// The real connection adapter
        /// </summary>
        private IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Gets the bluetooth detection adapter
        /// </summary>
        /// <value>The bluetooth detection adapter.</value>
        private IBluetoothStateDetectionAdapter BluetoothDetectionAdapter
        {
            get
            {
                // This is not cached, and it is read only once, when the inner adapter is built.
                return BluetoothStateDetectionAdapterBehaviour.Instance;
            }
        }

        /// <summary>
        /// Gets the connection adapter. Creates one if it doesn't exist already
        /// </summary>
        /// <value>The connection adapter.</value>
        private IConnectionAdapter ConnectionAdapter
        {
            get
            {
                if (_connectionAdapter == null)
                {
                    // The adapter is built once from the two required references and the Bluetooth
                    // singleton present at first access, and they stay fixed for this behaviour's
                    // lifetime.
                    _connectionAdapter = new ForceBandConnectionAdapter(_namePrefManager, BluetoothDetectionAdapter, _proximityProvider, 30f);
                }
                return _connectionAdapter;
            }
        }

        /// <summary>
        /// Gets the force band toy from the adapter
        /// </summary>
        /// <value>The force band toy.</value>
        public override Sytavan.ForceBandToy ForceBandToy
        {
            get
            {
                // Every forwarding member goes through ConnectionAdapter, so reading any of them
                // before Awake builds the inner adapter.
                return ConnectionAdapter.ForceBandToy;
            }
        }

        /// <summary>
        /// Gets the state of the connection from the adapter
        /// </summary>
        /// <value>The state of the connection.</value>
        public override ConnectionState ConnectionState
        {
            get
            {
                return ConnectionAdapter.ConnectionState;
            }
        }

        /// <summary>
        /// Gets the R SS index from the adapter
        /// </summary>
        /// <value>The R SS index.</value>
        public override sbyte RSSI
        {
            get
            {
                return ConnectionAdapter.RSSI;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ForceBandConnectionAdapterBehaviour"/> connect on discovery. This is used
        /// when the bluetooth turns on. Bluetooth will enable scanning, and once a ForceBandToy has been found, we'll connect to it right off the bat
        /// </summary>
        /// <value><c>true</c> if connect on discovery; otherwise, <c>false</c>.</value>
        public override bool ConnectOnDiscovery
        {
            set
            {
                // This property is write-only and has no getter, so its value can only be read
                // back from the inner adapter.
                ConnectionAdapter.ConnectOnDiscovery = value;
            }
        }

        /// <summary>
        /// This property is write-only like ConnectOnDiscovery and passes the value straight to the
        /// inner adapter.
        /// </summary>
        public override bool ProximityOverride
        {
            set
            {
                ConnectionAdapter.ProximityOverride = value;
            }
        }

        public override bool AccidentallyDisconnected
        {
            get
            {
                return ConnectionAdapter.AccidentallyDisconnected;
            }
        }

        /// <summary>
        /// Raises the awake event and subscribes to events
        /// </summary>
        public override void Awake()
        {
            // Keep the base call, because this override replaces the base Awake.
            base.Awake();

            // The first subscription builds the inner adapter, so _namePrefManager and
            // _proximityProvider must be assigned by now.
            ConnectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
            ConnectionAdapter.ToyDiscovered += ConnectionAdapter_ToyDiscovered;
            ConnectionAdapter.AccidentalDisconnect += ConnectionAdapter_AccidentalDisconnect;
            ConnectionAdapter.ToyCorrupted += ConnectionAdapter_ToyCorrupted;
        }

        /// <summary>
        /// Raised when the ConnectionStateChanged event is intercepted from the adapter
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            // The event is re-raised with this behaviour as sender, so listeners never see the
            // inner adapter.
            if (ConnectionStateChanged != null)
                ConnectionStateChanged(this, e);
        }

        /// <summary>
        /// Raised when the ToyDiscovered event is intercepted from the adapter
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void ConnectionAdapter_ToyDiscovered(object sender, ToyDiscoveredEventArgs e)
        {
            if (ToyDiscovered != null)
                ToyDiscovered(this, e);
        }

        /// <summary>
        /// Raised when we disconnect from a ForceBand accidentally. Could happen if the ForceBand decides to turn off
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void ConnectionAdapter_AccidentalDisconnect(object sender, System.EventArgs e)
        {
            // This is logged even when no listener is attached.
            Debug.Log("ForceBandConnectionAdapterBehaviour + Sending accidental disconnect event ");
            if (AccidentalDisconnect != null)
                AccidentalDisconnect(this, e);
        }

        /// <summary>
        /// Relayed with this behaviour as sender, like the other connection events.
        /// </summary>
        private void ConnectionAdapter_ToyCorrupted(object sender, System.EventArgs e)
        {
            if (ToyCorrupted != null)
                ToyCorrupted(this, e);
        }

        /// <summary>
        /// Connect to the discovered ForceBand
        /// </summary>
        public override void Connect()
        {
            ConnectionAdapter.Connect();
        }

        /// <summary>
        /// Disconnect from the ForceBand
        /// </summary>
        public override void Disconnect()
        {
            ConnectionAdapter.Disconnect();
        }

        /// <summary>
        /// Reconnect if it has previously connected to the current ForceBand
        /// </summary>
        public override void Reconnect()
        {
            ConnectionAdapter.Reconnect();
        }

        /// <summary>
        /// Stops the scanning.
        /// </summary>
        public override void StopScanning()
        {
            ConnectionAdapter.StopScanning();
        }

        /// <summary>
        /// Hands the scene's scanner filter provider to the adapter
        /// </summary>
        public override void UpdateScannerFilter()
        {
            ((ForceBandConnectionAdapter)ConnectionAdapter).UpdateScannerFilter(ForceBandScannerFilterProviderBehaviour.Instance);
        }

        /// <summary>
        /// Cleanup this instance.
        /// </summary>
        public override void Cleanup()
        {
            ConnectionAdapter.Cleanup();
        }

        /// <summary>
        /// Called when [application quit] and disconnects
        /// </summary>
        public void OnApplicationQuit()
        {
            // Unity calls OnApplicationQuit before OnDestroy, so the disconnect happens before
            // teardown cleanup.
            Disconnect();
        }

        /// <summary>
        /// Raises the destroy event and unsubscribes from events
        /// </summary>
        public override void OnDestroy()
        {
            // The base OnDestroy runs first. Checking the field keeps teardown from building an
            // adapter that was never used.
            base.OnDestroy();
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
                _connectionAdapter.ToyDiscovered -= ConnectionAdapter_ToyDiscovered;
                _connectionAdapter.AccidentalDisconnect -= ConnectionAdapter_AccidentalDisconnect;
                _connectionAdapter.ToyCorrupted -= ConnectionAdapter_ToyCorrupted;
                // Cleanup comes after all four unsubscriptions, so events raised during cleanup
                // are not relayed.
                Cleanup();
            }
        }

    }
}
