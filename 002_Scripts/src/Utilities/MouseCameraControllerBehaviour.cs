/*
 * Mouse look that only runs in the editor; outside the editor, Start disables it. Each frame,
 * mouse movement is added to yaw and pitch angles. Each angle is wrapped into ±360, clamped to its
 * Inspector range, and applied on top of the local rotation captured in Start.
 */
using UnityEngine;

namespace Utilities
{
    public class MouseCameraControllerBehaviour : MonoBehaviour
    {
        private Quaternion _originalRotation;
        private float _rotationX;
        private float _rotationY;

        [SerializeField]
        private float _sensitivityX = 15F;

        [SerializeField]
        private float _sensitivityY = 15F;

        [SerializeField]
        private float _minimumX = -360F;

        [SerializeField]
        private float _maximumX = 360F;

        [SerializeField]
        private float _minimumY = -60F;

        [SerializeField]
        private float _maximumY = 60F;

        private void Start()
        {
            if(!Application.isEditor)
            {
                enabled = false;
            }

            _originalRotation = transform.localRotation;
        }

        private void Update()
        {
            _rotationX += Input.GetAxis("Mouse X") * _sensitivityX;
            _rotationY += Input.GetAxis("Mouse Y") * _sensitivityY;

            // Clamping the stored total keeps input from building up past the limits, so reversing
            // the mouse takes effect at once.
            _rotationX = ClampAngle(_rotationX, _minimumX, _maximumX);
            _rotationY = ClampAngle(_rotationY, _minimumY, _maximumY);

            Quaternion xQuaternion = Quaternion.AngleAxis(
                _rotationX, 
                Vector3.up);

            // Turning about -right makes positive mouse Y tilt the view upward.
            Quaternion yQuaternion = Quaternion.AngleAxis(
                _rotationY, 
                -Vector3.right);

            transform.localRotation = _originalRotation * xQuaternion * yQuaternion;
        }

        private float ClampAngle(float angle, float min, float max)
        {
            // Only values beyond ±360 are wrapped, so 370 becomes 10 and -400 becomes -40 before
            // the min/max clamp.
            while (angle < -360)
            {
                angle += 360;
            }

            while (angle > 360)
            {
                angle -= 360;
            }

            return Mathf.Clamp(angle, min, max);
        }
    }
}
