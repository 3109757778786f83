/*
 * Tracks the band's link to its peer by turning peer-connection async messages into
 * PeerConnectionState values. It stores the newest state and raises PeerConnectionStateChanged
 * with the old and new states. Listening is switched by the base adapter's start and stop hooks,
 * which turn the band's peer-connection events on and off. The constructor calls the base class's
 * Initialize.
 */
using System;
using Scripts.Connection;
using Sytavan;

namespace Connection {
    public class ForceBandPeerConnectionAdapter : AbstractForceBandAdapter, IPeerConnectionAdapter {
        /// <summary>
        /// Holds the enum's default value until the first peer-connection message is handled.
        /// </summary>
        private PeerConnectionState _currentState;
        
		public event EventHandler<PeerConnectionStateChangedEventArgs> PeerConnectionStateChanged;		

        public ForceBandPeerConnectionAdapter(IConnectionAdapter connectionAdapter) : base(connectionAdapter) {
            Initialize();
        }
        
        protected override void OnAsyncMessageReceived (object sender, ToyReceivedAsyncMessageEventArgs e) {
            if (e.AsyncMessage.Type == AsyncMessage.AsyncMessageType.PeerConnectionEvent) {
                // The previous state is read from the message itself, not from _currentState. The
                // event therefore reports what the band says even if earlier messages were not
                // seen.
                PeerConnectionState previousState = GetPeerConnectionStateFromString(e.AsyncMessage.Data["previous"]);
                _currentState = GetPeerConnectionStateFromString(e.AsyncMessage.Data["new"]);
                SendPeerConnectionStateChangedEvent(previousState, _currentState);
            }
        }
        
        private void SendPeerConnectionStateChangedEvent(PeerConnectionState previousState, PeerConnectionState newState) {
            if (PeerConnectionStateChanged != null) {
                PeerConnectionStateChanged(this, 
                    new PeerConnectionStateChangedEventArgs { 
                        PreviousConnectionState = previousState, 
                        NewConnectionState = newState
                    }
                );
            }
        }
        
        public PeerConnectionState CurrentState {
            get { return _currentState; }
        }
        
        private PeerConnectionState GetPeerConnectionStateFromString(string state) {
            // Any string not listed below, null included, leaves this at NotYetInitialized. For
            // example "paired" yields NotYetInitialized.
            PeerConnectionState returnVal = PeerConnectionState.NotYetInitialized;
            switch (state) {
                case "disconnected":
                    returnVal = PeerConnectionState.Disconnected;
                    break;
                case "disconnecting":
                    returnVal = PeerConnectionState.Disconnecting;
                    break;
                case "scanning":
                    returnVal = PeerConnectionState.Scanning;
                    break;
                case "connecting":
                    returnVal = PeerConnectionState.Connecting;
                    break;
                case "connected":
                    returnVal = PeerConnectionState.Connected;
                    break;
                case "reconnecting":
                    returnVal = PeerConnectionState.Reconnecting;
                    break;
            }
            return returnVal;
        }

		protected override void OnStartListening () {
			if (ForceBand != null) {
				// Turns on the band's peer-connection async messages that OnAsyncMessageReceived
				// consumes. The step is skipped when there is no band.
				ForceBand.PeerConnectionEventsEnabled = true;
			}
		}

		protected override void OnStopListening () {
			if (ForceBand != null) {
				ForceBand.PeerConnectionEventsEnabled = false;
			}
		}
    }
}
