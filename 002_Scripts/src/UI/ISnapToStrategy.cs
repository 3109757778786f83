/*
 * Declares a snap calculation configured through write-only setters; TargetPosition is the only
 * readable member.
 */
namespace UI
{
    public interface ISnapToStrategy
    {
        float Height { set; }
        float StepSize { set; }
        float[] PositionArray { set; }
        int CurrentIndex { set; }
        int ClosestIndex { set; }
        float TargetPosition { get; set; }
        float DecelerationRate { set; }
        float LerpTime { set; }
        float NormalizedPosition { set; }
        float StartPosition { set; }
        IInterpolaterAdapter InterpolaterAdapter { set; }
        void CalculatePositionValues(float velocity, DragDirection initialDragDirection);
        /// <summary>
        /// Returns a float for the given total time; CalculatePositionValues takes a velocity and
        /// the initial DragDirection.
        /// </summary>
        float UpdateNormalizedPosition(float totalTime);
    }
}
