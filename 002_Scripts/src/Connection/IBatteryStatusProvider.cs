/*
 * Pairs each request method with an event: battery state and USB state are requested separately
 * and reported through their own events.
 */
using System;
using Utilities;

namespace Connection
{
    public interface IBatteryStatusProvider : ICleanable
    {
        event EventHandler<BatteryStateReportedEventArgs> BatteryStateReported;

        event EventHandler<USBStateReportedEventArgs> USBStateReported;

        void RequestBatteryState();

        void RequestUSBState();
    }
}
