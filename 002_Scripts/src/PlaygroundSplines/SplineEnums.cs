/*
 * Declares Bezier control-point modes and spline point sources; Aligned and Vector3 are the zero
 * defaults.
 */
namespace PlaygroundSplines
{
    public enum BezierControlPointMode
    {
        Aligned,
        Mirrored,
        Free
    }

    public enum SplineMode
    {
        Vector3,
        Transform
    }
}
