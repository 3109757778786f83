/*
 * Event data holding a video player's new playing state, which is set once in the constructor.
 */
using System;

namespace Video {
    public class PlayingStateChangedEvent : EventArgs {
        public PlayingStateChangedEvent (bool isPlaying) {
            IsPlaying = isPlaying;
        }

        public bool IsPlaying { get; private set; }
    }
}
