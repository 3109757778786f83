/*
 * Scanning contract whose callers start and stop a scan and receive RobotFound.
 */
using System;

namespace Connection
{
    public interface IRobotDetectionAdapter
    {
        event EventHandler<EventArgs> RobotFound;

        void StartScanning();

        void StopScanning();
    }
}
