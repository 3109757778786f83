/*
 * Gesture source that raises Reported and can be switched on or off through GestureEnabled.
 */
using System;

namespace Gestures
{
    public interface IGestureReporter
    {
        event EventHandler<EventArgs> Reported;

        bool GestureEnabled { get; set; }
    }
}
