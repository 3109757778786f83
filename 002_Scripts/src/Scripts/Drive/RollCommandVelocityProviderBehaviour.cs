/*
 * Scene component that, on first use, builds a RollCommandVelocityProvider fed by the
 * GyroAdjustedHeadingProviderBehaviour singleton, then forwards Velocity and Cleanup to it.
 */
using UnityEngine;

namespace Scripts.Drive
{
    public class RollCommandVelocityProviderBehaviour : AbstractVelocityProviderBehaviour
    {
        IVelocityProvider _rollCommandVelocityProvider;

        public override Vector3 Velocity
        {
            get { return RollCommandVelocityProvider.Velocity; }
            set { RollCommandVelocityProvider.Velocity = value; }
        }

        IVelocityProvider RollCommandVelocityProvider
        {
            get
            {
                if (_rollCommandVelocityProvider == null)
                {
                  // The singleton must exist when Velocity is first touched, because the
                  // provider's constructor subscribes to it immediately.
                  _rollCommandVelocityProvider = new RollCommandVelocityProvider(SingletonBehaviour<GyroAdjustedHeadingProviderBehaviour>.Instance);
                }
                return _rollCommandVelocityProvider;
            }
        }

        public override void Cleanup()
        {
              RollCommandVelocityProvider.Cleanup();
        }

        void OnDestroy()
        {
            // Guarded by the field, so a component that was never used does not construct and
            // subscribe a provider only to unsubscribe it on destroy.
            if (_rollCommandVelocityProvider != null)
            {
                Cleanup();
            }
        }
    }
}
