/*
 * Converts a normalized value into a ParticleSystemRenderer's velocity scale through a curve.
 */
using Scripts;
using UnityEngine;

namespace Scripts.Effects
{
    public class ParticleSystemSpeedScaleSetterBehaviour : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystemRenderer _particle;
        [SerializeField]
        private AnimationCurve _normiliazedCurve;

        public void SetSpeedScale(float normalizedVlaue)
        {
            // The input is passed straight to the curve. For example, a curve with 0→0 and 1→2
            // turns 0.5 into a velocity scale of 1.
            var value = this.SetVlaue(normalizedVlaue);
            _particle.velocityScale = value;
        }

        private float SetVlaue(float normalizedVlaue)
        {
            var value = _normiliazedCurve.Evaluate(normalizedVlaue);
            return value;
        }
    }
}
