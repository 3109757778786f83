/*
 * Watches the toy's system mode. Listening is started and stopped explicitly, changes arrive
 * through SystemModeChanged, and SetIdle asks for idle.
 */
using System;
using static Sytavan.ForceBandToy;
using Utilities;

namespace Connection
{
    public interface ISystemModeChangeAdapter : ICleanable
    {
        event EventHandler<SystemModeChangedEventArgs> SystemModeChanged;

        SystemMode CurrentSystemMode { get; }

        void StartSystemModeChangeListening();

        void StopSystemModeChangeListening();

        void SetIdle();
    }
}
