/*
 * Tracks the connection state the app intends to have and drives an IConnectable to match it.
 * SetExpectedConnectionState stores the new state and raises ExpectedConnectionStateChanged only
 * when the state differs from the old one. It then connects or disconnects. With forceConnect, it
 * repeats the connect or disconnect call even when the state is unchanged.
 */
using Connection;
using System;

namespace AppFlow
{
    public class ExpectedConnectionStateTracker : IExpectedConnectionStateTracker
    {
        private IConnectable _connectionAdapter;

        /// <summary>
        /// Holds the enum's default value until the first set call.
        /// </summary>
        private ExpectedConnectionState _expectedConnectionState;

        public ExpectedConnectionStateTracker(IConnectable connectionAdapter)
        {
            _connectionAdapter = connectionAdapter;
        }

        public event EventHandler<ExpectedConnectionStateArgs> ExpectedConnectionStateChanged;

        public ExpectedConnectionState CurrentExpectedConnectionState
        {
            get
            {
                return _expectedConnectionState;
            }
        }

        public void SetExpectedConnectionState(ExpectedConnectionState newState, bool forceConnect = false)
        {
            bool stateHasChanged = false;

            if (_expectedConnectionState != newState)
            {
                _expectedConnectionState = newState;

                if (ExpectedConnectionStateChanged != null)
                {
                    ExpectedConnectionStateChanged(this, new ExpectedConnectionStateArgs() { State = _expectedConnectionState });
                }
                stateHasChanged = true;
            }

            // Example: if the state is already Connected, a call with Connected and forceConnect
            // true skips the event but calls Connect again. Without forceConnect, nothing happens.
            // Any other value is stored, and neither Connect nor Disconnect is called.
            if (stateHasChanged || forceConnect)
            {
                if (newState == ExpectedConnectionState.Connected)
                {
                    _connectionAdapter.Connect();
                }
                else if (newState == ExpectedConnectionState.Disconnected)
                {
                    _connectionAdapter.Disconnect();
                }
            }
        }
    }
}
