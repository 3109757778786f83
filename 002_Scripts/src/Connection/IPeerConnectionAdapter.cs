/*
 * Force band adapter exposing the current peer connection state and an event for its changes.
 */
using System;
using Utilities;

namespace Connection
{
    public interface IPeerConnectionAdapter : IForceBandAdapter, ICleanable
    {
        event EventHandler<PeerConnectionStateChangedEventArgs> PeerConnectionStateChanged;

        PeerConnectionState CurrentState { get; }
    }
}
