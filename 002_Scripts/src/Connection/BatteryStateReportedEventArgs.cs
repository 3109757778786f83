using System;

namespace Connection
{
    /// <summary>
    /// Represents the argument that tells you what state the battery changed to, and what mode
    /// it changed from.
    /// </summary>
    public class BatteryStateReportedEventArgs : EventArgs
    {
        /// <summary>
        /// The state that the battery is in now.
        /// </summary>
        public ForceBandBatteryState NewState { get; set; }
        
        /// <summary>
        /// The battery state that the battery was in.
        /// </summary>
        public ForceBandBatteryState OldState { get; set; }
    }
}
