/*
 * Animates a progress bar module. Play starts the clamped interpolator. Each frame while it is
 * active, Update advances it by the frame time, samples its playhead, fills the bar by the
 * progression curve at that sample and writes the sample as a percentage.
 */
using Attributes;
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace UI
{
	public class ProgressBarModuleBehaviour : AbstractModuleBehaviour<ProgressBarModuleBehaviour>, IInterpolator
	{
		[SerializeField]
		[Require]
		private AnimationCurve _progressionCurve;

		[SerializeField]
		[Require]
		private Image _progressBarFill;

		[SerializeField]
		private Text _progressText;

		private ClampedInterpolator _interpolator;

		private void Awake()
		{
			_interpolator = new ClampedInterpolator();
		}

		private void Update()
		{
			if (_interpolator.Active)
			{
				UpdateElapsedTime(Time.deltaTime);

				float sampleValue = _interpolator.GetPlayheadPosition();

				ApplyInterpolatedValue(sampleValue);
			}
		}

		private void ApplyInterpolatedValue(float sampleValue)
		{
			_progressBarFill.fillAmount = _progressionCurve.Evaluate(sampleValue);

			if (_progressText != null)
			{
				// The text shows the raw sample, not the curve value; a sample of 0.456 displays
				// as "46%".
				_progressText.text = string.Format("{0:0}%", sampleValue * 100);
			}
		}

		public void Play(bool playForward, float totalDuration, bool resetTime = true)
		{
			_interpolator.Play(playForward, totalDuration, resetTime);
		}

		public void UpdateElapsedTime(float deltaTime)
		{
			_interpolator.UpdateElapsedTime(deltaTime);
		}
	}
}
