/*
 * Declares gesture adapter and bridge contracts and the gesture type codes.
 */
using System;
using Utilities;

namespace Scripts.Connection
{
    public interface IGestureAdapter : global::Connection.IForceBandAdapter, ICleanable
    {
        event EventHandler<GestureReceivedEventArgs> GestureReceived;
    }

    public interface IGestureBridge
    {
        event EventHandler<EventArgs> ForcePushed;
    }

    /// <summary>
    /// Declares its own Cleanup instead of extending ICleanable, so its implementers can't be used
    /// as ICleanable.
    /// </summary>
    public interface IStreamingInitiator
    {
        void Cleanup();
    }

    public enum GestureType
    {
        /// <summary>
        /// The explicit values match declaration order, from None 0 through ForceStop 3.
        /// </summary>
        None = 0,
        ForcePush = 1,
        ForcePull = 2,
        ForceStop = 3,
    }
}
