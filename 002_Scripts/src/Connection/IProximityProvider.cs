using System;

namespace Connection
{
    /// <summary>
    /// RSSI is a signed byte, so readings range from -128 to 127.
    /// </summary>
    public interface IProximityProvider
    {
        /// <summary>
        /// Raised periodically, when proximity updating is requested, with updated proximity values.
        /// </summary>
        event EventHandler<ProximityUpdatedEventArgs> ProximityUpdated;

        /// <summary>
        /// Returns the latest measured value for the proximity to the ForceBand.
        /// </summary>
        sbyte CurrentRSSI { get; }

        /// <summary>
        /// Begins continuous mesauring of proximity. Requires a connection.
        /// </summary>
        void StartProximityUpdate();

        /// <summary>
        /// Stops continuous measuring of proximity.
        /// </summary>
        void StopProximityUpdate();

        void Reset();
    }
}
