using System;

namespace Firmware
{
    /// <summary>
    /// Decides whether a band needs new firmware. Each check ends in exactly one of the two
    /// events; FirmwareNeedsUpdate carries the path of the file to send.
    /// </summary>
    public interface IFirmwareChecker
    {
        event EventHandler<EventArgs> FirmwareVersionOk;
        event EventHandler<FirmwareNeedsUpdateEventArgs> FirmwareNeedsUpdate;

        void CheckFirmware();
    }
}
