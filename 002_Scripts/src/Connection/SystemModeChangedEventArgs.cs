using System;
using Sytavan;

namespace Connection
{
    /// <summary>
    /// Carries the current and the previous system mode of the band.
    /// </summary>
    public class SystemModeChangedEventArgs : EventArgs
    {
        public SystemModeChangedEventArgs() {}

        /// <summary>
        /// The new SystemMode that has changed
        /// </summary>
        public ForceBandToy.SystemMode CurrentSystemMode { get; set; }

        /// <summary>
        /// The previous system mode
        /// </summary>
        public ForceBandToy.SystemMode PreviousSystemMode { get; set; }
    }
}
