/*
 * Turns emission on for every listed Particle Playground system when the runnable is run.
 */
using UnityEngine;
using ParticlePlayground;
using Runnables;

namespace Scripts.Effects
{
  public class PlayParticlePlayGroundRunnableBehaviour : AbstractRunnableBehaviour
  {
    [SerializeField]
    private PlaygroundParticlesC[] _particles;
    [SerializeField]
    private int _particleCount=50;

    public PlayParticlePlayGroundRunnableBehaviour()
    {
    }

    public override void Run()
    {
      foreach(var particle in _particles) {
        // This enables emission but does not set how many particles are emitted.
        particle.emit=true;
      }
    }
  }
}
