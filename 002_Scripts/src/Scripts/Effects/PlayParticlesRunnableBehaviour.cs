/*
 * Starts every listed ParticleSystem when the runnable is run.
 */
using Runnables;
using UnityEngine;

namespace Scripts.Effects
{
    public class PlayParticlesRunnableBehaviour : AbstractRunnableBehaviour
    {
        [SerializeField]
        private ParticleSystem[] _particles;

        public PlayParticlesRunnableBehaviour()
        {
        }

        public override void Run()
        {
            foreach(var particle in _particles)
            {
                // Each system is started separately, in list order.
                particle.Play();
            }
        }
    }
}
