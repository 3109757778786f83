/*
 * Colors sprites from a Gradient over a set duration, either all at once or one sprite per pass,
 * stepping through the list by a random whole step. Each finished pass calls Animate again, so it
 * runs until a report sets _end. Animate advances the index before each pass. When the index
 * passes the end it wraps to 0 and may raise Reported and stop.
 */
using System.Collections;
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.Effects
{
	public class SpriteRendererListColorAnimatorBehaviour : AbstractMonitorBehaviour
	{
		[SerializeField]
		private Gradient _gradient;
		[SerializeField]
		private SpriteRenderer[] _sprites;
		[SerializeField]
		private float _animationDuration;
		[SerializeField]
		private float _endValue;
		[SerializeField]
		private bool _reportAfterFullItteration;
		[SerializeField]
		private bool _endAnimationAfterReport;
		[SerializeField]
		private bool _playOnStart;
		[SerializeField]
		private bool _itterate;

		[SerializeField]
		private Vector2 _randomizationItterationValues = new Vector2(1f, 1f);


		private Coroutine _lightCorotine;
		private int _itteration;
		private bool _end;


		private void Start()
		{
			if (_playOnStart)
			{
				Animate();
			}
		}

		public void Animate()
		{
			if (_lightCorotine != null)
			{
				return;
			}
			// The index moves before every pass, the first one included. With the default step of
			// 1 and three sprites, the passes go to sprites 1, 2, then wrap to 0 and report.
			this.SetItteration();

			// The stop flag is used up here, so the pass after a report does not run. The next
			// external Animate starts again from index 0.
			if (_end)
			{
				_end = false;
				return;
			}

			this._lightCorotine = StartCoroutine(AnimateCoroutine());
		}



		private IEnumerator AnimateCoroutine()
		{
			var _timeElapsed = 0f;
			while (_timeElapsed < _animationDuration)
			{
				yield return null;

				var percentComplete = _timeElapsed / _animationDuration;
				SetPropertyValue(percentComplete);
				_timeElapsed += Time.deltaTime;
			}
			SetPropertyValue(_endValue);
			// The handle is cleared before chaining, so the guard in Animate lets the next pass
			// start.
			_lightCorotine = null;
			ItterateAnimation();
		}

		private void SetPropertyValue(float percentComplete)
		{
			var color = _gradient.Evaluate(percentComplete);

			if (_itterate)
			{
				_sprites[_itteration].color = color;
			}
			else SetValueToAll(color);
		}

		private void ItterateAnimation()
		{
			this.Animate();
		}

		private void SetItteration()
		{
			var itteration = this.GetNextItteration();
			// The float from Random.Range is truncated. Values of (1, 2.5) step by 1 or 2, and a
			// step of 0 repeats the same sprite.
			_itteration += (int)itteration;
			if (_itteration >= _sprites.Length)
			{
				_itteration = 0;
				this.Report();
			}
		}

		private void SetValueToAll(Color color)
		{
			foreach (var sprite in _sprites)
			{
				sprite.color = color;
			}
		}
		private float GetNextItteration()
		{
			var value = UnityEngine.Random.Range(_randomizationItterationValues.x, _randomizationItterationValues.y);

			return value;
		}

		private void Report()
		{
			if (_reportAfterFullItteration)
			{
				OnReported(System.EventArgs.Empty);
				// This is OR-ed in, so a stop request stays set until Animate uses it up.
				_end |= _endAnimationAfterReport;
			}
		}
	}
}
