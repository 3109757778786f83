/*
 * Stops every listed ParticleSystem when the runnable is run.
 */
using Runnables;
using UnityEngine;

namespace Scripts.Effects
{
	public class StopParticlesRunnableBehaviour : AbstractRunnableBehaviour
	{
		[SerializeField]
		private ParticleSystem[] _particles;

		public StopParticlesRunnableBehaviour()
		{
		}

		public override void Run()
		{
			foreach (var particle in _particles)
			{
				particle.Stop();
			}
		}
	}
}
