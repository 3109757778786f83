/*
 * Starts a material property animation when the runnable is run.
 */
using Runnables;
using UnityEngine;

namespace Scripts.Effects
{
    public class PlayAnimateMaterialRunnableBehaviour : AbstractRunnableBehaviour
    {
        [SerializeField]
        private AnimateMaterialProperrtyBehaviour _materialPropertyAnimator;

        public PlayAnimateMaterialRunnableBehaviour()
        {
        }

        public override void Run()
        {
            // Only starts the animation and does not wait for it to finish.
            _materialPropertyAnimator.Animate();
        }
    }
}
