/*
 * Reports braking when the body is on the ground and its velocity is effectively zero.
 */
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class BreakProvider : IBreakProvider
    {
        private IVelocityProvider _velocityProvider;
        private IGroundCheckProvider _groundCheckProvider;

        public BreakProvider(IVelocityProvider velocityProvider, IGroundCheckProvider groundCheckProvider)
        {
            _velocityProvider = velocityProvider;
            _groundCheckProvider = groundCheckProvider;
        }

        public bool IsBreaking
        {
            // Computed on every read. Each read also reads the given provider's Velocity, and for
            // computed providers such as the composite, that reruns their calculation.
            get { return ShouldBrake(); }
            private set { }
        }

        private bool HasZeroVelocity()
        {
            return FloatExtensions.NearlyEqual(_velocityProvider.Velocity.magnitude, 0f);
        }

        private bool ShouldBrake()
        {
            return _groundCheckProvider.IsGrounded && HasZeroVelocity();
        }
    }
}
