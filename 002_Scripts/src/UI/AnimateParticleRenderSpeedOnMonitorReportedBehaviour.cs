/*
 * When the assigned monitor reports, starts a coroutine that sets the particle renderer's velocity
 * scale each frame from a curve, negated and scaled by a multiplier. The coroutine never ends on
 * its own; it runs until the object is deactivated or this component is destroyed.
 */
using System;
using System.Collections;
using ModulePresentationV2;
using UnityEngine;

namespace UI
{
    public class AnimateParticleRenderSpeedOnMonitorReportedBehaviour : MonoBehaviour
    {

        [SerializeField]
        float _animationTime;

        [SerializeField]
        AnimationCurve _animationCurve;

        [SerializeField]
        ParticleSystemRenderer _particleSystemRenderer;

        [SerializeField]
        AbstractMonitorBehaviour _monitor;

        [SerializeField]
        float _multiplier = 1;

        void Start()
        {
            _monitor.Reported += Monitor_Reported;
        }

        void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= Monitor_Reported;   
            }
        }

        private void Monitor_Reported(object sender, EventArgs e)
        {
            StartCoroutine(Flicker());
        }

        IEnumerator Flicker()
        {
            float _timeElapsed = 0.0f;

            while (true)
            {
                yield return null;

                // Time is added after sampling, so the first value uses the curve at 0. Past the
                // animation time, the curve's wrap mode decides the value. A curve value of 1 with
                // a multiplier of 3 gives -3.
                var percentComplete = _timeElapsed / _animationTime;
                _timeElapsed += Time.deltaTime;

                var value = _animationCurve.Evaluate(percentComplete) * -_multiplier;

                _particleSystemRenderer.velocityScale = value;
            }
        }

    }
}
