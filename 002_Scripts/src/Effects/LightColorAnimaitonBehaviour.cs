/*
 * Tints one Light from a Gradient over a set duration. It samples the gradient at elapsed/duration
 * each frame and finishes on the gradient sample at _endValue. Animate always restarts from zero:
 * it stops any pulse that is already running, and the optional loop goes back through it.
 */
using System.Collections;
using UnityEngine;

namespace Effects
{
	public class LightColorAnimaitonBehaviour : MonoBehaviour
	{
		[SerializeField]
		private Light _light;
		[SerializeField]
		private Gradient _grad;
		[SerializeField]
		private float _endValue;
		[SerializeField]
		private bool _playOnStart;
		[SerializeField]
		private bool _loop;
		[SerializeField]
		private float _animationDuration;

		private Coroutine _animationCoroutine;

		private void Start()
		{
			if (_playOnStart)
			{
				Animate();
			}
		}

		public void Animate()
		{
			if (_animationCoroutine != null)
			{
				StopCoroutine(_animationCoroutine);
			}

			this._animationCoroutine = StartCoroutine(AnimateCoroutine());
		}

		private IEnumerator AnimateCoroutine()
		{
			var _timeElapsed = 0f;
			// The first sample comes after a one-frame wait and is taken at 0. The in-loop samples
			// stay below 1, because the final color comes from _endValue and not from 1.
			while (_timeElapsed < _animationDuration)
			{
				yield return null;

				var percentComplete = _timeElapsed / _animationDuration;
				SetPropertyValue(percentComplete);
				_timeElapsed += Time.deltaTime;
			}
			SetPropertyValue(_endValue);
			// A duration of zero or less skips the loop. This frame keeps Loop from restarting in
			// the same call.
			if (_animationDuration <= 0f)
			{
				yield return null;
			}
			Loop();
		}

		private void SetPropertyValue(float percentComplete)
		{
			var value = _grad.Evaluate(percentComplete);
			_light.color = value;
		}

		private void Loop()
		{
				if (_loop)
				{
					Animate();
				}
			}
	}
}
