/*
 * Estimates the time left in an audio update from elapsed time and the latest progress fraction
 * pushed by the adapter. The adapter's progress event stores the fraction, and a caller drives
 * UpdateEstimate with frame deltas. EstimateUpdated fires only when the estimate changes.
 * ResetEstimate clears all three values before a new run, and Cleanup detaches from the adapter.
 */
using System;
using Utilities;
using Sytavan;

namespace AudioUpdater
{
    public class AudioUpdateTimeEstimateCalculator : ITimeEstimateCalculator, ICleanable
    {
        public event EventHandler<EstimateUpdatedEventArgs> EstimateUpdated;

        private IAudioUpdaterAdapter _audioUpdaterAdapter;
        private float _elapsedTime;
        private float _currentProgress;
        private float _currentEstimate;

        public AudioUpdateTimeEstimateCalculator(IAudioUpdaterAdapter audioUpdaterAdapter)
        {
            _audioUpdaterAdapter = audioUpdaterAdapter;
            _audioUpdaterAdapter.ProgressUpdated += AudioUpdaterAdapter_ProgressUpdated;
        }

        private void AudioUpdaterAdapter_ProgressUpdated(object sender, AudioProgressUpdatedEventArgs e)
        {
            _currentProgress = e.Progress;
        }
        
        public void ResetEstimate()
        {
            _elapsedTime = 0;
            _currentProgress = 0;
            _currentEstimate = 0;
        }

        public void UpdateEstimate(float deltaTime)
        {
            _elapsedTime += deltaTime;
            var previousEstimate = _currentEstimate;

            // While progress is still zero the estimate keeps its old value, which avoids dividing
            // by zero.
            if (_currentProgress > 0)
            {
                // Linear extrapolation: 30 s elapsed at 0.25 progress gives 30 / 0.25 * 0.75 = 90
                // s left.
                _currentEstimate = _elapsedTime / _currentProgress * (1 - _currentProgress);
            }

            if(!previousEstimate.NearlyEqual(_currentEstimate))
            {
                SendEstimateUpdatedEvent(_currentEstimate);
            }
        }

        private void SendEstimateUpdatedEvent(float currentTimeEstimate)
        {
            if (EstimateUpdated != null)
            {
                EstimateUpdated(this, new EstimateUpdatedEventArgs(currentTimeEstimate));
            }
        }

        public void Cleanup()
        {
            if (_audioUpdaterAdapter != null)
            {
                _audioUpdaterAdapter.ProgressUpdated -= AudioUpdaterAdapter_ProgressUpdated;
            }
        }
    }
}
