using System;

namespace Connection
{
    /// <summary>
    /// Carries both the new and the previous peer state, so receivers can react to a specific
    /// transition.
    /// </summary>
    public class PeerConnectionStateChangedEventArgs : EventArgs
    {
        public PeerConnectionStateChangedEventArgs() { }

        /// <summary>
        /// The new PeerConnectionState that has changed
        /// </summary>
        public PeerConnectionState NewConnectionState { get; set; }

        /// <summary>
        /// The previous PeerConnectionState
        /// </summary>
        public PeerConnectionState PreviousConnectionState { get; set; }
    }
}
