using System;

namespace Firmware
{
    /// <summary>
    /// Fetches the newest published firmware: first its version, then on request the file,
    /// saved locally. A failed or timed-out request raises FirmwareProviderFailed instead.
    /// </summary>
    public interface IFirmwareProvider
    {
        event EventHandler<LatestFirmwareVersionReceivedEventArgs> LatestFirmwareVersionReceived;
        event EventHandler<LatestFirmwareFilepathReceivedEventArgs> LatestFirmwareFilepathReceived;
        event EventHandler<EventArgs> FirmwareProviderFailed;

        void RequestLatestFirmwareVersion();

        void RequestLatestFirmwareVersionFilepath();
    }
}
