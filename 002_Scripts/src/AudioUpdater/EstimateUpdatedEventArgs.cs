/*
 * Event data carrying a single read-only float time estimate, set once through the constructor.
 */
using System;

namespace AudioUpdater
{
    public class EstimateUpdatedEventArgs : EventArgs
    {
        private float _currentTimeEstimate;

        public EstimateUpdatedEventArgs(float currentTimeEstimate)
        {
            _currentTimeEstimate = currentTimeEstimate;
        }

        public float CurrentTimeEstimate
        {
            get { return _currentTimeEstimate; }
        }
    }
}
