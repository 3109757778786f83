/*
 * Turns this object toward the device gyroscope attitude, smoothed each frame, and raises
 * QuaternionUpdated with each new rotation before applying it. Start calibrates in a fixed order:
 * a 90° base about X, the device's starting yaw, and the object's horizontal facing. It then folds
 * base and yaw into an inverse reference rotation that removes them from later readings. Update
 * applies that reference to the raw attitude, converts handedness and adds the facing offset.
 */
using System;
using UnityEngine;

namespace Utilities
{
    public class GyroControllerBehaviour : MonoBehaviour
    {
        [SerializeField]
        private float _rotationRate = 1.0F;

        public event EventHandler<QuaternionUpdatedEventArgs> 
           QuaternionUpdated;

        private readonly Quaternion _fixedIdentity = 
            Quaternion.Euler(90, 0, 0);

        private Quaternion _base = Quaternion.Euler(90, 0, 0);
        private Quaternion _referenceRotation = Quaternion.identity;
        private Quaternion _calibrationRotation = Quaternion.identity;
        private Quaternion _transformBase = Quaternion.identity;
        private Quaternion _targetRotation = Quaternion.identity;

        private void Start()
        {
            if (Application.isEditor)
            {
                // Disabling stops Update, but the rest of Start still runs in the editor.
                enabled = false;
            }

            RecalibrateBase();
            InitialCalibration();
            InitializeCameraBaseRotation();
            RecalibrateReferenceRotation();
        }


        private void RecalibrateBase()
        {
            _base = Quaternion.identity * _fixedIdentity;
        }

        private void InitialCalibration()
        {
            // Projects the device's backward axis onto the XY plane. If that projection is nearly
            // zero, the yaw calibration stays at identity.
            Vector3 calibratedYaw = Input.gyro.attitude * -Vector3.forward;
            calibratedYaw.z = 0;
            if (!calibratedYaw.NearlyEqual(Vector3.zero))
            {
                _calibrationRotation = Quaternion.FromToRotation(
                    Quaternion.identity * Vector3.up, calibratedYaw);
            }
        }

        private void InitializeCameraBaseRotation()
        {
            Vector3 forward = transform.forward;
            forward.y = 0;
            if (!forward.NearlyEqual(Vector3.zero))
            {
                _transformBase = 
                    Quaternion.FromToRotation(Vector3.forward, forward);
            }
        }

        private void RecalibrateReferenceRotation()
        {
            _referenceRotation = Quaternion.Inverse(_base) * 
                Quaternion.Inverse(_calibrationRotation);
        }

        private void Update()
        {
            // Slerp moves rotationRate × deltaTime of the way each frame. At rate 1 and 60 fps
            // that is about 1/60 of the remaining turn per frame.
            _targetRotation = Quaternion.Slerp(
                transform.rotation,
                GetTargetRotation(),
                 _rotationRate * Time.deltaTime);

            if (QuaternionUpdated != null)
                QuaternionUpdated(
                    this, 
                    new QuaternionUpdatedEventArgs { 
                        QuaternionValue = _targetRotation 
                    });
            
            transform.rotation = _targetRotation;
        }

        private Quaternion GetTargetRotation()
        {
            return _transformBase * (
                ConvertToLeftHandedQuaternion(
                    _referenceRotation * Input.gyro.attitude) * 
                    Quaternion.identity);
        }

        private Quaternion ConvertToLeftHandedQuaternion(Quaternion quaternion)
        {
            // Negating z and w gives the same rotation as negating x and y, which mirrors it into
            // Unity's left-handed axes.
            return new Quaternion(
                quaternion.x, 
                quaternion.y, 
                -quaternion.z, 
                -quaternion.w);
        }
    }
}
