/*
 * Runs a list of velocity providers as a pipeline. The first produces a velocity, and each
 * following one receives the running value through its setter and returns its changed result.
 */
using Scripts.Drive;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class CompositeVelocityProvider : IVelocityProvider, ICleanable
    {
        private IVelocityProvider[] _inputVelocityProviders;

        public CompositeVelocityProvider(IVelocityProvider[] inputVelocityProviders)
        {
            _inputVelocityProviders = inputVelocityProviders;
        }

        public Vector3 Velocity
        {
            get { return GetCompositeVelocity(); }
            // Writes are ignored. The first provider's setter is never called, so that provider
            // must produce its own velocity.
            set { /* Do Nothing */ }
        }

        private Vector3 GetCompositeVelocity()
        {
            var compositeVelocity = Vector3.zero;
            // An empty array yields Vector3.zero.
            if (_inputVelocityProviders.Length > 0)
            {
                compositeVelocity = _inputVelocityProviders[0].Velocity;
                for (int i = 1; i < _inputVelocityProviders.Length; i++)
                {
                    _inputVelocityProviders[i].Velocity = compositeVelocity;
                    compositeVelocity = _inputVelocityProviders[i].Velocity;
                }
            }
            return compositeVelocity;
        }

        public void Cleanup()
        {
        }
    }
}
