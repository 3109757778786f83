/*
 * Turns an input velocity, with x as right and z as forward, into world space along the camera's
 * right and forward axes projected onto the ground plane.
 */
using Scripts.Drive;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class CameraCorrectedVelocityProvider : IVelocityProvider, ICleanable
    {
        private ITransformDirectionProvider _cameraDirectionProvider;

        private Vector3 _inputVelocity = Vector3.zero;

        public CameraCorrectedVelocityProvider(ITransformDirectionProvider cameraDirectionProvider)
        {
            _cameraDirectionProvider = cameraDirectionProvider;
        }

        public Vector3 Velocity
        {
            get { return GetCameraCorrectedVector(); }
            set { _inputVelocity = value; }
        }

        private Vector3 GetCameraCorrectedVector()
        {
            var lCorrectedCameraForward = GetYlessVector(_cameraDirectionProvider.Forward);
            var lCorrectedCameraRight = GetYlessVector(_cameraDirectionProvider.Right);

            // Input y is dropped. Example: a camera tilted down and facing +Z turns input (1,0,1)
            // into (1,0,1). If the camera looks straight down, its flattened forward normalizes to
            // zero and forward input is lost.
            var operationVector = (lCorrectedCameraForward * _inputVelocity.z) + (lCorrectedCameraRight * _inputVelocity.x);
            return operationVector;
        }

        private Vector3 GetYlessVector(Vector3 originalVector)
        {
            var lYLessVector = originalVector;
            lYLessVector.y = 0;
            lYLessVector.Normalize();
            return lYLessVector;
        }

        public void Cleanup()
        {
        }
    }
}
