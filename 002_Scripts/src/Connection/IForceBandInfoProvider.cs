/*
 * Requests the toy's firmware version, which arrives through FirmwareVersionReceived.
 */
using System;
using Utilities;

namespace Connection
{
    public interface IForceBandInfoProvider : ICleanable
    {
        event EventHandler<FirmwareVersionReceivedEventArgs> FirmwareVersionReceived;

        void RequestFirmwareVersion();
    }
}
