/*
 * Declares a driver that raises start, stop, state-change and drive-vector events, exposes
 * IsDriving and is switched by ToggleDrive.
 */
using System;

namespace Scripts.Drive
{
    public interface IVelocityDriver
    {
        event EventHandler<EventArgs> StartedDriving;
        event EventHandler<EventArgs> StoppedDriving;
        event EventHandler<DrivingStateChangedEventArgs> DrivingStateChanged;
        event EventHandler<DriveVectorChangedEventArgs> DriveVectorChanged;
        bool IsDriving { get; }
        void ToggleDrive(bool enable);
    }
}
