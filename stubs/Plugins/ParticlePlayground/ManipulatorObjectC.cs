// Stand-in for the Particle Playground plug-in's manipulator: a force area whose strength and
// property values the app changes at run time. State only.
using System;
using UnityEngine;

namespace ParticlePlayground
{
    [Serializable]
    public class ManipulatorObjectC
    {
        public float strength = 1f;

        /// <summary>What the manipulator does to the particles it reaches.</summary>
        public ManipulatorPropertyC property = new ManipulatorPropertyC();
    }

    [Serializable]
    public class ManipulatorPropertyC
    {
        /// <summary>Velocity given to affected particles.</summary>
        public Vector3 velocity;
    }
}
