/*
 * Exposes two events: a start event carrying progress arguments, and an argument-less end event.
 */
using System;

namespace Video.Player
{
    public interface IVideoProgressReporter
    {
        event EventHandler<VideoProgressChangedEventArgs> Started;

        event EventHandler<EventArgs> Ended;
    }
}
