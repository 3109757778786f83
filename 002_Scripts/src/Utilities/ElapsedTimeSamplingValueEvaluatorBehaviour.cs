/*
 * Reports the time elapsed since Activate as a fraction of the duration, capped at 1. Time only
 * builds up in Update after Activate, and nothing resets it.
 */
using UnityEngine;

namespace Utilities
{
    public class ElapsedTimeSamplingValueEvaluatorBehaviour
        : AbstractSamplingValueEvaluatorBehaviour
    {
        [SerializeField]
        private float _duration;

        private float _elapsedTime;
        private bool _active;

        public override float GetSamplingValue()
        {
            float samplingValue = 0;
            // A zero or negative duration returns 0 instead of dividing. With a 2 s duration and
            // 0.5 s elapsed, the value is 0.25.
            if(_duration > 0)
            {
                samplingValue = _elapsedTime / _duration;
                samplingValue = Mathf.Min(samplingValue, 1f);
            }
            
            return samplingValue;
        }

        public override void Initialize()
        {
        }

        public override void Activate()
        {
            _active = true;
        }

        private void Update()
        {
            if(_active)
            {
                _elapsedTime += Time.deltaTime;
            }
        }
    }
}
