/*
 * Shows the connection state of the band's peer connection adapter as text in a UI Text component.
 * In Awake it fetches the adapter singleton, subscribes to state changes and writes the current
 * state at once, so the label is right before the first change event arrives. The event handler
 * and ChangeText map each state to the same fixed labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Connection;
using Connection.Behaviours;

namespace Scripts.BehaviorTreeTasks.PromptTasks
{
    public class SetTextOnModeBehaviour : MonoBehaviour
    {
        [SerializeField]
        Text text;

        ForceBandPeerConnectionAdapterBehaviour _peerState;

		void Awake()
		{
			_peerState = SingletonBehaviour<ForceBandPeerConnectionAdapterBehaviour>.Instance;
            _peerState.PeerConnectionStateChanged += _peerState_PeerConnectionStateChanged;
            ChangeText(_peerState.CurrentState);
        }

        private void _peerState_PeerConnectionStateChanged(object sender, PeerConnectionStateChangedEventArgs e)
        {
            // Any enum value not listed here shows "nothing". NotYetInitialized shows the
            // shortened label "Not Yet Init".
            switch (e.NewConnectionState)
            {
                case PeerConnectionState.Connected:
                    text.text = "Connected";
                    break;
                case PeerConnectionState.Connecting:
                    text.text = "Connecting";
                    break;
                case PeerConnectionState.Disconnected:
                    text.text = "Disconnected";
                    break;
                case PeerConnectionState.Disconnecting:
                    text.text = "Disconnecting";
                    break;
                case PeerConnectionState.NotYetInitialized:
                    text.text = "Not Yet Init";
                    break;
                case PeerConnectionState.Reconnecting:
                    text.text = "Reconnecting";
                    break;
                default:
                    text.text = "nothing";
                    break;
            }
        }
        /// <summary>
        /// Called only from Awake for the initial state. It gives the same label as the event
        /// handler for every state.
        /// </summary>
        void ChangeText(PeerConnectionState state)
        {
            switch (state)
            {
                case PeerConnectionState.Connected:
                    text.text = "Connected";
                    break;
                case PeerConnectionState.Connecting:
                    text.text = "Connecting";
                    break;
                case PeerConnectionState.Disconnected:
                    text.text = "Disconnected";
                    break;
                case PeerConnectionState.Disconnecting:
                    text.text = "Disconnecting";
                    break;
                case PeerConnectionState.NotYetInitialized:
                    text.text = "Not Yet Init";
                    break;
                case PeerConnectionState.Reconnecting:
                    text.text = "Reconnecting";
                    break;
                default:
                    text.text = "nothing";
                    break;
            }
        }
    }
}
