/*
 * Animates the head from the rigidbody's motion. Each Update snaps the head to the body position.
 * While the animator's first layer is in a state named Entry, it also turns the head toward pitch,
 * yaw and roll angles computed from the velocity. Pitch reads a curve over speed; the heading
 * provider's latest speed switches between an acceleration curve and a deceleration curve. Yaw is
 * the travel direction offset by 180 degrees, and roll follows how fast the horizontal heading is
 * turning. The rotation moves at most 180 degrees per second.
 */
using UnityEngine;

namespace Scripts.Drive.ModelControl
{
    public class HeadRotationAnimationControl : MonoBehaviour
    {
        [SerializeField]
        private GyroAdjustedHeadingProviderBehaviour _adjustedHeadingProvider;
        [SerializeField]
        private Rigidbody _rigidbody;
        [SerializeField]
        private AnimationCurve _accMappingCurve;
        [SerializeField]
        private AnimationCurve _decelcMappingCurve;
        [SerializeField]
        private float _pitchMultiplier;
        [SerializeField]
        private float _defaultYaw = 180f;
        [SerializeField]
        private float _pitchTolerance = 0.2f;
        [SerializeField]
        private float _rollTolerance = 0.2f;
        [SerializeField]
        private float _rollModifier = 40f;
        [SerializeField]
        private Transform _headTransform;
        [SerializeField]
        private Animator _headAnimator;

        private Vector3 _oldVelocity = Vector3.zero;
        private Vector3 _newVelocity = Vector3.zero;
        private AnimationCurve _currentPitchCurve;
        private float _roll;
        private float _pitch;
        private float _yaw;
        private Vector3 _eulerAngles;
        private Vector3 _velocity;
        /// <summary>
        /// Recomputed from the animator state at the start of every Update, so a value written from
        /// outside does not reach the rotation step.
        /// </summary>
        public bool _shouldRotate = true;

        void Awake()
        {
            _currentPitchCurve = _accMappingCurve;
            // The provider must be assigned in the inspector; this subscription decides which
            // pitch curve is used.
            _adjustedHeadingProvider.AdjustedHeadingUpdated += AdjustedHeadingProvider_AdjustedHeadingUpdated;
        }

        void AdjustedHeadingProvider_AdjustedHeadingUpdated(object sender, MovementDataUpdatedEventArgs e)
        {
            // Any positive speed selects the acceleration curve; zero or a negative speed selects
            // the deceleration curve.
            if (e.LatestSpeed > 0)
            {
                _currentPitchCurve = _accMappingCurve;
            }
            else
            {
                _currentPitchCurve = _decelcMappingCurve;
            }

        }


        private void Update()
        {
            MoveHeadToBodyPosition();

            SetShouldRotate();
            
            if (_shouldRotate)
            {

                _velocity = _rigidbody.velocity;


                _pitch = GetPitchAngle();
                _yaw = GetYawAngle();

                _roll = GetRollAngle();

                // When pitch and roll are both near zero, yaw falls back to _defaultYaw, which is
                // 180 by default.
                if (Mathf.Abs(_pitch) < _pitchTolerance &&
                    Mathf.Abs(_roll) < _rollTolerance)
                {
                    _yaw = _defaultYaw;
                }


                _eulerAngles = new Vector3(_pitch, _yaw, _roll);


                var finalRotation = Quaternion.Euler(_eulerAngles);
                _headTransform.localRotation =
                    Quaternion.RotateTowards(_headTransform.localRotation, finalRotation, 180 * Time.deltaTime);
            }
        }

        private void SetShouldRotate()
        {
            var isIdle = _headAnimator.GetCurrentAnimatorStateInfo(0).IsName("Entry");
            if (isIdle)
            {
                _shouldRotate = true;
            }
            else
            {
                _shouldRotate = false;
            }
        }

        private void MoveHeadToBodyPosition()
        {
            _headTransform.position = _rigidbody.transform.position;
        }

        private float GetPitchAngle()
        {
            // Speed is clamped to 0..1 before the curve is read, so any speed of 1 or more reads
            // the curve at 1.
            var pitchVal = Mathf.Abs(_velocity.magnitude);
            pitchVal = Mathf.Clamp01(pitchVal);
            return _currentPitchCurve.Evaluate(pitchVal) * _pitchMultiplier;
        }

        private float GetYawAngle()
        {
            var normVel = _velocity.normalized;
            var sign = GetCrossProductSign(Vector3.forward, normVel);
            // Example: velocity (0,0,1) gives angle 0 and sign 1 (Mathf.Sign(0) is 1), so yaw is
            // 180. (1,0,0) gives 270. (-1,0,0) gives 270 and then 360 - 270 = 90.
            var yawAngle = Vector3.Angle(Vector3.forward, normVel) + 180;

            if (sign < 0)
            {
                yawAngle = 360 - yawAngle;
            }

            return yawAngle;
        }

        private float GetRollAngle()
        {
            var roll = 0f;

            // Uses last frame's _newVelocity, so this line must run before that field is
            // overwritten below. Lerp clamps t = deltaTime * 40 to 1, which happens at 40 fps or
            // lower; the lagged vector then equals last frame's velocity.
            _oldVelocity = Vector3.Lerp(_oldVelocity, _newVelocity, Time.deltaTime * _rollModifier);
            _newVelocity = Vector3.ProjectOnPlane(_velocity, Vector3.up);


            // At speeds of 0.5 or below the roll stays 0.
            if (_velocity.magnitude > 0.5)
            {
                var sign = GetCrossProductSign(_oldVelocity, _newVelocity);
                roll = Vector3.Angle(_oldVelocity, _newVelocity) * sign;
                roll = Mathf.Clamp(roll, -45f, 45f);
            }

            return roll;
        }

        private float GetCrossProductSign(Vector3 vectorOne, Vector3 vectorTwo)
        {
            return Mathf.Sign(Vector3.Cross(vectorOne, vectorTwo).y);
        }
    }
}
