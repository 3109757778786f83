/*
 * Drives every listed Light's color between two fixed colors, using a curve on the interpolation
 * value the base class supplies.
 */
using System.Collections.Generic;
using UnityEngine;
using Utilities;

namespace Effects
{
	public class LightColorAnimatorBehaviour : AbstractClampedInterpolatorBehaviour
	{
		[SerializeField]
		private List<Light> _lights;
		[SerializeField]
		private AnimationCurve _curve;

		[SerializeField]
		private Color _fadeStartColor = Color.white;
		[SerializeField]
		private Color _fadeEndColor = Color.white;

		protected override void ApplyInterpolatedValue(float samplingValue)
		{
			// The curve output is the lerp factor, and Color.Lerp clamps it. A curve value of 0.5
			// gives the midpoint color, while 1.3 gives exactly _fadeEndColor.
			var color = Color.Lerp(_fadeStartColor, _fadeEndColor, _curve.Evaluate(samplingValue));
			foreach (var light in _lights)
			{
				light.color = color;
			}
		}
	}
}
