/*
 * Tracks a playhead that moves forward or backward over a duration and reports it as a fraction
 * from 0 to 1. Play sets the direction and start point and activates it. Each UpdateElapsedTime
 * call moves the playhead and deactivates it once it reaches 0 or the duration.
 */
using UnityEngine;

namespace Utilities
{
    public class ClampedInterpolator : IInterpolator
    {
        bool _playForward;
        float _duration;

        float _currentPlayheadTime;

        public bool Active
        {
            get;
            private set;
        }

        public void UpdateElapsedTime(float deltaTime)
        {
            if (Active)
            {
                float time = _playForward ? deltaTime : -deltaTime;
                _currentPlayheadTime += time;
                HandleTimelineBounds();
            }
        }

        public float GetPlayheadPosition()
        {
            // A duration of zero or less jumps straight to the end in the play direction, which
            // avoids dividing by zero.
            if(_duration <= 0)
            {
                return _playForward ? 1 : 0;
            }

            return _currentPlayheadTime / _duration;
        }

        void HandleTimelineBounds()
        {
            // Reaching either end clamps the playhead and stops the run.
            if (_currentPlayheadTime <= 0)
            {
                _currentPlayheadTime = 0;
                Active = false;
            }
            else if (_currentPlayheadTime >= _duration)
            {
                _currentPlayheadTime = _duration;
                Active = false;
            }
        }

        public void Play(bool playForward, float totalDuration, bool resetTime
            = true)
        {
            // Progress is read before the direction and duration change, so resuming with
            // resetTime false keeps the same fraction. Example: halfway through 2 seconds,
            // Play(false, 4, false) puts the playhead at 2 of 4.
            float progress = GetPlayheadPosition();
            _playForward = playForward;

            if (resetTime)
            {
                // A reset starts a forward run at 0 and a backward run at the full duration.
                _currentPlayheadTime = _playForward ? 0 : totalDuration;
            }
            else
            {
                _currentPlayheadTime = progress * totalDuration;
            }

            _duration = totalDuration; 
            Active = true;
        }
    }
}
