using System;
using Connection;

namespace AppFlow
{
    /// <summary>
    /// Exposes properties and methods that allow an object to broadcast and receive (demand?) a specific connection state.
    /// </summary>
    public interface IExpectedConnectionStateTracker
    {
        event EventHandler<ExpectedConnectionStateArgs> ExpectedConnectionStateChanged;

        ExpectedConnectionState CurrentExpectedConnectionState { get; }

        /// <summary>
        /// forceConnect defaults to false, so callers must opt in to forcing a connection.
        /// </summary>
        void SetExpectedConnectionState(ExpectedConnectionState newState, bool forceConnect = false);
    }
}
