/*
 * Sets every listed Light's intensity to a curve sample of the base class's interpolation value,
 * scaled by a multiplier.
 */
using System.Collections.Generic;
using UnityEngine;
using Utilities;

namespace Effects
{
	public class LightIntensityAnimatorBehaviour : AbstractClampedInterpolatorBehaviour
	{
		[SerializeField]
		private float _multiplier;
		[SerializeField]
		private AnimationCurve _curve;
		[SerializeField]
		private List<Light> _lights;

        protected override void ApplyInterpolatedValue(float samplingValue)
		{
            
            // _multiplier has no default, so it stays 0 until set in the inspector. A curve value
            // of 0.5 with a multiplier of 4 gives intensity 2.
            var intensity = _curve.Evaluate(samplingValue) * _multiplier;
			foreach (var light in _lights)
			{
				light.intensity = intensity;
			}

		}
	}
}
