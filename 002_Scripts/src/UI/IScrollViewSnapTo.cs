/*
 * Declares a snapping scroll view with position and snap events, a readable CurrentIndex, and
 * jumps to an index or to the last position.
 */
using System;

namespace UI
{
    public interface IScrollViewSnapTo
    {
        event EventHandler<ScrollPositionChangedEventArgs> ScrollPositionChanged;
        event EventHandler<SnapEventArgs> SnapBegan;
        event EventHandler<SnapEventArgs> SnapEnded;
        int CurrentIndex { get; }
        void SetToPositionAtIndex(int index);
        void SetToPositionAtIndexWithLerp(int index, float lerpTime = 0.5f);
        void SetToLastPosition();
    }
}
