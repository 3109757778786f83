/*
 * Declares the connection state enum and the adapter contract that reports connection changes and
 * toy events.
 */
using System;

namespace Scripts.Connection
{
    public interface IConnectionReporter
    {
        event EventHandler<ConnectionEventArgs> ConnectionStateChanged;
    }

    /// <summary>
    /// global:: selects the top-level Connection namespace, because inside Scripts.Connection the
    /// bare name would resolve to this namespace.
    /// </summary>
    public interface IConnectionAdapter : global::Connection.IConnectable, IConnectionReporter
    {
        event EventHandler<ToyDiscoveredEventArgs> ToyDiscovered;
        event EventHandler<EventArgs> AccidentalDisconnect;
        event EventHandler<EventArgs> ToyCorrupted;

        Sytavan.ForceBandToy ForceBandToy { get; }
        ConnectionState ConnectionState { get; }
        bool ConnectOnDiscovery { set; }
        bool ProximityOverride { set; }
        bool AccidentallyDisconnected { get; }
        sbyte RSSI { get; }
    }

    /// <summary>
    /// Explicit, non-contiguous values: Disconnected is 0 and the default, Connected is 2 and
    /// MainAppCorrupted is 5; casting 1, 3 or 4 gives an unnamed state.
    /// </summary>
    public enum ConnectionState
    {
        Connected = 2,
        Disconnected = 0,
        MainAppCorrupted = 5
    }
}
