/*
 * Four calibration directions numbered 0 to 3, with Forward as the default.
 */
namespace Scripts.Drive
{
    public enum AdjustedHeadingCalibrationDirection
    {
        Forward,
        Right,
        Backward,
        Left
    }
}
