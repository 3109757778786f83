using System;
using System.Collections;
using Connection;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Sytavan;
using UnityEngine;

namespace Scripts.Connection
{
    /// <summary>
    /// A Mock ForcebandPeerConnectionAdapter used to send events to the receivers.
    /// </summary>
    public class MockForceBandPeerConnectionAdapter : MonoBehaviour, IForceBandAdapter, IPeerConnectionAdapter {

        public event EventHandler<PeerConnectionStateChangedEventArgs> PeerConnectionStateChanged;
        
        [SerializeField] private ForceBandToy.SystemMode _currentMode = ForceBandToy.SystemMode.Unknown;
        private PeerConnectionState _currentState;
        private PeerConnectionState _previousState;

        private void Awake() {
            StartCoroutine("SendMockConnectionEvents" );
        }

        /// <summary>
        /// Starts listening (does nothing in the mock)
        /// </summary>
        public void StartListening()
        {}
        /// <summary>
        /// Stops listening (does nothing in the mock)
        /// </summary>
        public void StopListening()
        {}
        
        /// <summary>
        /// Gets the current PeerConnectionState
        /// </summary>
        public PeerConnectionState CurrentState
        {
            get { return _currentState; }
        }

        public void Cleanup()
        {}

        /// <summary>
        /// Waits three seconds and then ends without sending any event.
        /// </summary>
        private IEnumerator SendMockConnectionEvents()
        {
            yield return new WaitForSeconds(3.0f);
        }

        private void SendPeerConnectionStateChangedEvent(PeerConnectionState previousState, PeerConnectionState newState)
        {
            if (PeerConnectionStateChanged != null)
            {
                PeerConnectionStateChanged.Invoke( this, new PeerConnectionStateChangedEventArgs() { PreviousConnectionState = previousState, NewConnectionState = newState } );
            }
        }
    }
}
