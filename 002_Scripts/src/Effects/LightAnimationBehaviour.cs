/*
 * Pulses one Light's intensity by sampling an AnimationCurve over a set duration. It can restart
 * itself when looping. Stop fades the light back to the intensity it had at Start. The coroutine
 * handle is the only guard against running two pulses at once: Animate does nothing while it is
 * set, and AnimateAgainIfLoop clears it before restarting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

namespace Effects
{
    public class LightAnimationBehaviour : MonoBehaviour
	{
		[SerializeField]
		private Light _light;
		[SerializeField]
		private bool _loop = true;
		[SerializeField]
		private bool _animateOnStart = true;

        [SerializeField]
		private AnimationCurve _curve;
		[SerializeField]
		private float _animationDuration;

		private Coroutine _pulsingLightCorotine = null;
		private float _startIntensity;

		private void Start()
		{
			// Captured once, so the fade in Stop always returns to the intensity read here,
			// whatever the pulse did in between.
			_startIntensity = _light.intensity;
			if (_animateOnStart)
			{
				Animate();
			}
		}
		
		public void Stop()
		{
			// Only a running pulse can be stopped, so calling Stop while idle does not start a
			// fade.
			if (_pulsingLightCorotine != null)
			{
				this.StopCoroutine(_pulsingLightCorotine);
				_pulsingLightCorotine = null;
				LerpToStart();
			}
		}

		public void Animate()
		{
			if (_pulsingLightCorotine != null)
			{
				return;
			}

			_pulsingLightCorotine = StartCoroutine(AnimateCoroutine());
		}

		private IEnumerator AnimateCoroutine()
		{
			// The sample ratio is read before deltaTime is added. With a duration of 2 the first
			// frame samples 0, and after 0.5 s it samples 0.25. The curve's value at 1 is applied
			// before and after the loop.
			var _timeElapsed = 0f;
			SetPropertyValue(1f);
			while (_timeElapsed < _animationDuration)
			{
				yield return null;

				var percentComplete = _timeElapsed / _animationDuration;
				SetPropertyValue(percentComplete);
				_timeElapsed += Time.deltaTime;
			}
			SetPropertyValue(1f);
			// With a duration of zero or less the loop never yields. This extra frame keeps the
			// looping restart from running inside the same call.
			if (_animationDuration <= 0f)
			{
				yield return null;
			}
			AnimateAgainIfLoop();
		}

		private void SetPropertyValue(float percentComplete)
		{
			var value = _curve.Evaluate(percentComplete);
			_light.intensity = value;
		}

		private void AnimateAgainIfLoop()
		{
			_pulsingLightCorotine = null;
			if (_loop)
			{
				Animate();
			}
		}

		private void LerpToStart()
		{
			StartCoroutine(FadeInensityToStart());
		}

		private IEnumerator FadeInensityToStart()
		{
			// Applies the curve's end value first, then lerps from that intensity to the Start
			// intensity over one second. After 0.5 s it is halfway.
			var _timeElapsed = 0f;
			SetPropertyValue(1f);
			var currentInstensity = _light.intensity;
                while (_timeElapsed < 1f)
			{
				yield return null;

				var percentComplete = _timeElapsed / 1f;
				_light.intensity =  Mathf.Lerp(currentInstensity, _startIntensity, percentComplete);
				_timeElapsed += Time.deltaTime;
			}
		}
	}
}
