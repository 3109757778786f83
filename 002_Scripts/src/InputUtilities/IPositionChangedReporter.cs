using System;

namespace InputUtilities
{
    /// <summary>
    /// Declares three events, all carrying PositionEventArgs, for position changes and for touch
    /// start and end.
    /// </summary>
    public interface IPositionChangedReporter
    {
        event EventHandler<PositionEventArgs> PositionChanged;
        event EventHandler<PositionEventArgs> TouchStarted;
        event EventHandler<PositionEventArgs> TouchEnded;
    }
}
