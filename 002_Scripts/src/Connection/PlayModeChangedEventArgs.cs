using System;
using Sytavan;

namespace Connection
{
    /// <summary>
    /// Carries both the current and the previous play mode.
    /// </summary>
    public class PlayModeChangedEventArgs : EventArgs
    {
        public PlayModeChangedEventArgs() {}

        /// <summary>
        /// The new PlayMode that has changed
        /// </summary>
        public ForceBandToy.PlayMode CurrentPlayMode { get; set; }

        /// <summary>
        /// The previous play mode
        /// </summary>
        public ForceBandToy.PlayMode PreviousPlayMode { get; set; }
    }
}
