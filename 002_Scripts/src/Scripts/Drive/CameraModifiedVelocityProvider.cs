/*
 * Applies the same ground-plane remapping as the camera-corrected provider, but reads forward and
 * right directly from a camera Transform instead of a direction provider.
 */
using Scripts.Drive;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class CameraModifiedVelocityProvider : IVelocityProvider, ICleanable
    {
        private Transform _cameraTransform;

        private Vector3 _inputVelocity = Vector3.zero;

        public CameraModifiedVelocityProvider(Transform cameraTransform)
        {
            _cameraTransform = cameraTransform;
        }

        public Vector3 Velocity
        {
            get { return GetCameraModifiedVelocity(_inputVelocity); }
            set { _inputVelocity = value; }
        }

        private Vector3 GetCameraModifiedVelocity(Vector3 startingVector)
        {
            var lCorrectedCameraForward = GetYlessVector(_cameraTransform.forward);
            var lCorrectedCameraRight = GetYlessVector(_cameraTransform.right);

            // z scales the flattened forward and x scales the flattened right; input y is ignored,
            // so a purely vertical input gives zero. Example: a camera facing +X turns input
            // (0,0,2) into (2,0,0).
            var operationVector = (lCorrectedCameraForward * startingVector.z) + (lCorrectedCameraRight * startingVector.x);
            return operationVector;
        }

        private Vector3 GetYlessVector(Vector3 fullCameraVector)
        {
            var lYLessVector = fullCameraVector;
            lYLessVector.y = 0;
            lYLessVector.Normalize();
            return lYLessVector;
        }

        public void Cleanup()
        {
        }
    }
}
