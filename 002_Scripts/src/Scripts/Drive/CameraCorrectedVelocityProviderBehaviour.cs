/*
 * Unity component that feeds CameraCorrectedVelocityProvider with a camera direction provider set
 * in the inspector, so the correction can sit in a composite chain.
 */
using Attributes;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class CameraCorrectedVelocityProviderBehaviour : AbstractVelocityProviderBehaviour
    {
        [SerializeField, Require]
        private TransformDirectionProviderBehaviour _cameraTransformDirectionProvider;

        private IVelocityProvider _cameraCorrectedVelocityProvider;

        public override Vector3 Velocity
        {
            get { return CameraCorrectedVelocityProvider.Velocity; }
            set { CameraCorrectedVelocityProvider.Velocity = value; }
        }

        /// <summary>
        /// Built on first Velocity access from the serialized direction provider. The inner class
        /// reads that provider on every Velocity get, so later camera movement is picked up.
        /// </summary>
        private IVelocityProvider CameraCorrectedVelocityProvider
        {
            get
            {
                if (_cameraCorrectedVelocityProvider == null)
                {
                    _cameraCorrectedVelocityProvider = new CameraCorrectedVelocityProvider(_cameraTransformDirectionProvider);
                }
                return _cameraCorrectedVelocityProvider;
            }
        }

        private void Awake()
        {
        }

        public override void Cleanup()
        {
            CameraCorrectedVelocityProvider.Cleanup();
        }

        private void OnDestroy()
        {
            // Skips cleanup if no inner provider was ever built.
            if (_cameraCorrectedVelocityProvider != null)
            {
                Cleanup();
            }
        }
    }
}
