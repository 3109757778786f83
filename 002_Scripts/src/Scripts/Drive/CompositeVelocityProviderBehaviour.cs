/*
 * Unity component that builds a CompositeVelocityProvider from provider components listed in the
 * inspector; the list order is the pipeline order.
 */
using Attributes;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class CompositeVelocityProviderBehaviour : AbstractVelocityProviderBehaviour
    {
        [SerializeField, Require]
        private AbstractVelocityProviderBehaviour[] _inputVelocityProviders;

        private IVelocityProvider _compositeVelocityProvider;

        public override Vector3 Velocity
        {
            get { return CompositeVelocityProvider.Velocity; }
            // The inner composite ignores writes, so setting Velocity here has no effect.
            set { CompositeVelocityProvider.Velocity = value; }
        }

        private IVelocityProvider CompositeVelocityProvider
        {
            get
            {
                if (_compositeVelocityProvider == null)
                {
                    // The component array is passed as IVelocityProvider[] through array
                    // covariance, on the first Velocity access.
                    _compositeVelocityProvider = new CompositeVelocityProvider(_inputVelocityProviders);
                }
                return _compositeVelocityProvider;
            }
        }

        private void OnDestroy()
        {
            if (_compositeVelocityProvider != null)
            {
                Cleanup();
            }
        }

        public override void Cleanup()
        {
            CompositeVelocityProvider.Cleanup();
        }
    }
}
