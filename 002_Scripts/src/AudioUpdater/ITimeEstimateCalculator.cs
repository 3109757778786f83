/*
 * Contract for a time estimate that callers reset and advance by an elapsed time, with new values
 * reported through EstimateUpdated.
 */
using System;
using Utilities;

namespace AudioUpdater
{
    public interface ITimeEstimateCalculator : ICleanable
    {
        event EventHandler<EstimateUpdatedEventArgs> EstimateUpdated;

        void ResetEstimate();

        void UpdateEstimate(float deltaTime);
    }
}
