/*
 * Scales a PlaygroundParticlesC system's emission rate by a curve sample of the base class's
 * interpolation value.
 */
using UnityEngine;
using Utilities;
using ParticlePlayground;
using Effects;

namespace Effects
{
	[RequireComponent(typeof(PlaygroundParticlesC))]
    class PlaygroundParticlesCEmissionRateFaderBehaviour : AbstractClampedInterpolatorBehaviour
	{
		[SerializeField]
		private AnimationCurve _animationCurve;
		[SerializeField]
		private float _multiplier = 1f;

		private PlaygroundParticlesC _particleSystem;

		/// <summary>
		/// base.Awake runs first so the base class sets up before this component is fetched.
		/// RequireComponent guarantees GetComponent finds one.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			_particleSystem = GetComponent<PlaygroundParticlesC>();
		}

		protected override void ApplyInterpolatedValue(float samplingValue)
		{
			// A curve value of 0.5 with the default multiplier of 1 gives an emission rate of 0.5.
			this._particleSystem.emissionRate = _animationCurve.Evaluate(samplingValue) * _multiplier;
		}
	}
}
