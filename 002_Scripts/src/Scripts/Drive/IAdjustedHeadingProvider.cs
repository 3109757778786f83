/*
 * Contract for a periodically updating heading provider that can be calibrated toward a given
 * direction.
 */
using Utilities;

namespace Scripts.Drive
{
    public interface IAdjustedHeadingProvider : IUpdatesPeriodically
    {
        void ApplyCachedAverageForwardCalibration();
        void SetNeedsCalibration(AdjustedHeadingCalibrationDirection calibrationDirection);
    }
}
