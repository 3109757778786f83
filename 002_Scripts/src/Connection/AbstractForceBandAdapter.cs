/*
 * Base for adapters that talk to the ForceBand toy through a connection adapter. It follows
 * connection state changes. On disconnect it detaches the async message handler and drops the toy.
 * Whenever the state is connected, Initialize picks up the toy, runs the OnInitialize hook and, if
 * listening was requested, reattaches the handler. StartListening and StopListening record that
 * request even while no toy is present, so a listen request made before connecting takes effect on
 * connect. Subclasses supply behaviour through the On* hooks.
 */
using Scripts.Connection;
using Sytavan;

namespace Connection 
{
    public abstract class AbstractForceBandAdapter : IForceBandAdapter, Utilities.ICleanable
    {
        private ForceBandToy _forceBandToy;
        private IConnectionAdapter _connectionAdapter;
        private bool _shouldStartListeningOnConnect = false;

        /// <summary>
        /// The constructor subscribes to state changes but does not call Initialize. ForceBand
        /// stays null until a subclass calls Initialize or the connection state next changes.
        /// </summary>
        protected AbstractForceBandAdapter(IConnectionAdapter connectionAdapter)
        {
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
            }

            _connectionAdapter = connectionAdapter;

            if (_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
            }
        }

        protected ForceBandToy ForceBand
        {
            get
            {
                return _forceBandToy;
            }
            private set
            {
                _forceBandToy = value;
            }
        }

        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            if(e.ConnectionState == ConnectionState.Disconnected && _forceBandToy != null)
            {
                _forceBandToy.ReceivedAsyncMessage -= OnAsyncMessageReceived;
                _forceBandToy = null;
            }

            // Runs on every state change, but Initialize does nothing unless the adapter now
            // reports Connected.
            Initialize();
        }

        protected void Initialize()
        {
            if (_connectionAdapter != null && _connectionAdapter.ConnectionState == ConnectionState.Connected)
            {
                ForceBand = _connectionAdapter.ForceBandToy;

                OnInitialize();

                if (_shouldStartListeningOnConnect)
                {
                    StartListening();
                }
            }
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnAsyncMessageReceived(object sender, ToyReceivedAsyncMessageEventArgs e)
        {
        }

        protected virtual void OnStartListening()
        {

        }

        protected virtual void OnStopListening()
        {

        }

        public void StartListening()
        {
            if (_forceBandToy != null)
            {
                _forceBandToy.ReceivedAsyncMessage += OnAsyncMessageReceived;
                OnStartListening();
            }

            // Example: if this is called while disconnected, no handler is attached, but the flag
            // makes Initialize call StartListening once the connection comes up.
            _shouldStartListeningOnConnect = true;
        }

        public void StopListening()
        {
            if (_forceBandToy != null)
            {
                _forceBandToy.ReceivedAsyncMessage -= OnAsyncMessageReceived;

                OnStopListening();
            }

            _shouldStartListeningOnConnect = false;
        }

        public void Cleanup()
        {
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
                // StopListening, and with it OnStopListening, runs only while the connection
                // reports Connected.
                if(CanCleanupAsyncMessageListener())
                {
                    StopListening();
                }
            }
        }

        private bool CanCleanupAsyncMessageListener()
        {
            return _connectionAdapter.ConnectionState == ConnectionState.Connected;
        }
    }
}
