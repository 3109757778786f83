/*
 * Unity component that wraps AvoidanceVelocityProvider with avoidance points set in the inspector
 * and the actor transform whose position is measured against them.
 */
using Attributes;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class AvoidanceVelocityProviderBehaviour : AbstractVelocityProviderBehaviour
    {
        [SerializeField]
        private AvoidancePoint[] _avoidancePoints;
        [SerializeField, Require]
        private Transform _actorTransform;

        private IVelocityProvider _avoidanceVelocityProvider;

        public override Vector3 Velocity
        {
            get { return AvoidanceVelocityProvider.Velocity; }
            set { AvoidanceVelocityProvider.Velocity = value; }
        }

        /// <summary>
        /// Created on the first Velocity read or write, from the serialized array and transform as
        /// they are at that moment.
        /// </summary>
        private IVelocityProvider AvoidanceVelocityProvider
        {
            get
            {
                if (_avoidanceVelocityProvider == null)
                {
                    _avoidanceVelocityProvider = new AvoidanceVelocityProvider(_avoidancePoints, _actorTransform);
                }
                return _avoidanceVelocityProvider;
            }
        }

        public override void Cleanup()
        {
            AvoidanceVelocityProvider.Cleanup();
        }

        private void OnDestroy()
        {
            // Cleans up only an inner provider that was actually created.
            if (_avoidanceVelocityProvider != null)
            {
                Cleanup();
            }
        }
    }
}
