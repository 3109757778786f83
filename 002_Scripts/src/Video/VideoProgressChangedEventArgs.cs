/*
 * Mutable event data holding a video's duration and current playback position, filled by
 * VideoPlayerManager.
 */
using System;

namespace Video {
    public sealed class VideoProgressChangedEventArgs : EventArgs {
        public float Duration { get; set; }
        public float CurrentTimestamp { get; set; }
    }
}
