using UnityEngine;
using Connection;
using System;

namespace Connection.Behaviours
{
    /// <summary>
    /// Concrete Singleton behaviour for the ForceBandButtonPressAdapter
    /// </summary>
    public class ForceBandButtonPressAdapterBehaviour : SingletonBehaviour<ForceBandButtonPressAdapterBehaviour>, IButtonPressAdapter, IForceBandAdapter, Utilities.ICleanable
    {
        /// <summary>
        /// The button press adapter holder
        /// </summary>
        private IButtonPressAdapter _buttonPressAdapter;

        /// <summary>
        /// Event raised when a button has been pressed
        /// </summary>
        public event System.EventHandler<ButtonPressReceivedEventArgs> ButtonPressReceived;

        /// <summary>
        /// Determines whether this instance should start LISTEN on start.
        /// </summary>
        [SerializeField]
        private bool _startListeningOnStart = true;

        /// <summary>
        /// Gets the connection adapter. It will get an instance of the current behaviour
        /// </summary>
        /// <value>The connection adapter.</value>
        private Scripts.Connection.IConnectionAdapter ConnectionAdapter
        {
            get
            {
                // This is not cached, but it is read only once, when the button press adapter is
                // built.
                return SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
            }
        }

        /// <summary>
        /// Gets the button press adapter. If it does not exist, create one
        /// </summary>
        /// <value>The button press adapter.</value>
        private IButtonPressAdapter ButtonPressAdapter
        {
            get
            {
                if (_buttonPressAdapter == null)
                {
                    // The adapter is built once and then kept, so its connection adapter never
                    // changes afterwards.
                    _buttonPressAdapter = new ForceBandButtonPressAdapter(ConnectionAdapter);
                }
                return _buttonPressAdapter;
            }
        }

        /// <summary>
        /// Raises the start event, subscribes to ButtonPressReceived events and starts listening if _startListeningOnStart
        /// is true
        /// </summary>
        private void Start()
        {
            // Subscribing in Start rather than Awake delays building the adapter until Start. An
            // earlier StartListening call would build it first.
            ButtonPressAdapter.ButtonPressReceived += ButtonPressAdapter_ButtonPressReceived;
            // _startListeningOnStart defaults to true. Clearing it in the inspector leaves it to a
            // caller to start listening.
            if (_startListeningOnStart)
            {
                StartListening();
            }
        }

        /// <summary>
        /// Called when the ButtonPressAdapter sends the ButtonPressReceived event
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void ButtonPressAdapter_ButtonPressReceived(object sender, ButtonPressReceivedEventArgs e)
        {
            // The event is re-raised with this behaviour as sender.
            if (ButtonPressReceived != null)
                ButtonPressReceived(this, e);
        }

        /// <summary>
        /// Start listening for button presses.
        /// </summary>
        public void StartListening()
        {
            ButtonPressAdapter.StartListening();
        }

        /// <summary>
        /// Stops listening for button presses
        /// </summary>
        public void StopListening()
        {
            ButtonPressAdapter.StopListening();
        }

        /// <summary>
        /// Raises the destroy event, calls Cleanup and unsubscribes from the ButtonPressReceived event
        /// </summary>
        public override void OnDestroy()
        {
            // Checking the field keeps teardown from building an adapter. The order is
            // unsubscribe, then Cleanup, then the base OnDestroy.
            if (_buttonPressAdapter != null)
            {
                _buttonPressAdapter.ButtonPressReceived -= ButtonPressAdapter_ButtonPressReceived;
                Cleanup();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Cleanup this instance.
        /// </summary>
        public void Cleanup()
        {
            // This goes through the property, so calling it before Start builds an adapter just to
            // clean it.
            ButtonPressAdapter.Cleanup();
        }
    }
}
