/*
 * Component wrapper around a plain RestrictedVelocityProvider. Velocity, SetAllowedDirections and
 * Cleanup all forward to one inner instance, which is created lazily the first time any of them is
 * used.
 */
using UnityEngine;

namespace Scripts.Drive
{
    public class RestrictedVelocityProviderBehaviour : AbstractVelocityProviderBehaviour, IRestrictedVelocityProvider
    {
        IRestrictedVelocityProvider _restrictedVelocityProvider;

        public override Vector3 Velocity
        {
            get { return RestrictedVelocityProvider.Velocity; }
            set { RestrictedVelocityProvider.Velocity = value; }
        }

        IRestrictedVelocityProvider RestrictedVelocityProvider
        {
            get
            {
                // Because of the lazy creation, the inner provider exists only after something
                // reads or writes through this component.
                if (_restrictedVelocityProvider == null)
                {
                    _restrictedVelocityProvider = new RestrictedVelocityProvider();
                }
                return _restrictedVelocityProvider;
            }
        }

        public void SetAllowedDirections(DriveDirection allowedDirections)
        {
            RestrictedVelocityProvider.SetAllowedDirections(allowedDirections);
        }

        public override void Cleanup()
        {
            RestrictedVelocityProvider.Cleanup();
        }

        void OnDestroy()
        {
            // Checks the field rather than the property, so destroying a component that was never
            // used does not create a provider just to clean it up.
            if (_restrictedVelocityProvider != null)
            {
                Cleanup();
            }
        }
    }
}
