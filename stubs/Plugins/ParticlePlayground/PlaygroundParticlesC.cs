// Stand-in for the Particle Playground plug-in's particle system component. Nothing is simulated
// or drawn: it holds the emission state and the manipulators the app adjusts.
using System.Collections.Generic;
using UnityEngine;

namespace ParticlePlayground
{
    public class PlaygroundParticlesC : MonoBehaviour
    {
        /// <summary>Local manipulators, read by index.</summary>
        public List<ManipulatorObjectC> manipulators = new List<ManipulatorObjectC>();

        /// <summary>Share of the particle count emitted, 0 to 1.</summary>
        public float emissionRate = 1f;

        /// <summary>Whether the system emits new particles.</summary>
        public bool emit = true;
    }
}
