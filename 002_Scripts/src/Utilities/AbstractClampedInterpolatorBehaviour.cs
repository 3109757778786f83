/*
 * Base behaviour that runs a ClampedInterpolator each frame and passes its normalized playhead to
 * the subclass's ApplyInterpolatedValue. Play starts or reverses a run. Update advances it by
 * Time.deltaTime only while it is active; the clamped end value is still applied on the frame the
 * end is reached.
 */
using UnityEngine;

namespace Utilities
{
    public abstract class AbstractClampedInterpolatorBehaviour : MonoBehaviour,
        IInterpolator
    {
        protected ClampedInterpolator _elapsedTimeCurveInterpolator;

        protected abstract void ApplyInterpolatedValue(float samplingValue);

        /// <summary>
        /// Subclasses that override Awake must call base.Awake, or Update and Play will find no
        /// interpolator.
        /// </summary>
        protected virtual void Awake()
        {
            _elapsedTimeCurveInterpolator = new ClampedInterpolator();
        }

        void Update()
        {
            if (_elapsedTimeCurveInterpolator.Active)
            {
                UpdateElapsedTime(Time.deltaTime);
                ApplyInterpolatedValue
                    (_elapsedTimeCurveInterpolator.GetPlayheadPosition());
            }
        }

        public void Play(bool playForward, float totalDuration, bool resetTime
            = true)
        {
            _elapsedTimeCurveInterpolator.Play(playForward, totalDuration,
                resetTime);
        }

        public void UpdateElapsedTime(float deltaTime)
        {
            _elapsedTimeCurveInterpolator.UpdateElapsedTime(deltaTime);
        }
    }
}
