// Stand-in for the engine's ParticleSystem (playing or stopped, children included as the engine
// does by default) and ParticleSystemRenderer (its settings only). No particles are simulated.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [NonSerialized] private bool _playing;

        /// <summary>False on an inactive object, as nothing plays there.</summary>
        public bool isPlaying
        {
            get { return _playing && gameObject.activeInHierarchy; }
        }

        /// <summary>Starts this system and, by default, those below it; nothing on inactive objects.</summary>
        public void Play(bool withChildren = true)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            foreach (var system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                system._playing = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var system in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                system._playing = false;
            }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public float velocityScale { get; set; }
    }
}
