/*
 * Cleanable contract whose only member is the DisconnectOccurred event.
 */
using System;
using Utilities;

namespace Connection
{
    public interface IFirmwareUpdateConnectionMarshaller : ICleanable
    {
        event EventHandler<EventArgs> DisconnectOccurred;
    }
}
