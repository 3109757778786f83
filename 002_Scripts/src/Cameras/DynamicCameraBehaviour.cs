/*
 * Keeps this camera at a fixed distance from a target along a set direction, easing toward that
 * point each frame while following is on, and always turning to look at the target plus an offset.
 * SetOffset sets the direction and the look offset; Awake applies the serialized values and places
 * the camera at once.
 */
using UnityEngine;

namespace Cameras
{

    public class DynamicCameraBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Transform _target;

        [SerializeField]
        private Vector3 _lookAtOffset;

        /// <summary>
        /// Only the direction of _cameraOffset is used; its length is replaced by _offsetDistance.
        /// The default (0, 1, -5) normalizes to about (0, 0.196, -0.981), so at distance 5 the
        /// camera sits about 0.98 up and 4.9 behind.
        /// </summary>
        private Vector3 _unitOffsetDirection;

        [SerializeField]
        private float _offsetDistance = 5f;

        [SerializeField]
        private float _speed = 10.0f;

        [SerializeField]
        private Vector3 _cameraOffset = new Vector3(0, 1f, -5f);

        private bool _follow = true;

        private void Awake()
        {
            SetOffset(_cameraOffset, _lookAtOffset);
            // Snaps into place so the first frame does not ease in from the scene position.
            transform.position = GetDesiredPosition();
        }

        void Update()
        {
            if (_follow)
            {
                SmoothlyApplyOffset();
            }

            // Look-at runs even when following is off, so the camera keeps aiming at a target it
            // no longer tracks.
            SmoothlyApplyLookAt();
        }

        public void SetShouldFollowTarget(bool follow)
        {
            _follow = follow;
        }

        private void SmoothlyApplyOffset()
        {
            Vector3 desiredPosition = GetDesiredPosition();

            if (!transform.position.NearlyEqual(desiredPosition))
            {
                // Each frame closes Time.deltaTime times _speed of the gap, e.g. 0.016 s times 10
                // is 16%.
                Vector3 interpolatedOffset = Vector3.Lerp(transform.position, desiredPosition, Time.deltaTime * _speed);

                transform.position = interpolatedOffset;
            }
        }

        private void SmoothlyApplyLookAt()
        {
            transform.LookAt(_target.transform.position + _lookAtOffset);
        }

        internal void SetOffset(Vector3 cameraOffset, Vector3 lookAtOffset)
        {
            _cameraOffset = cameraOffset;
            _lookAtOffset = lookAtOffset;
            // GetDesiredPosition reads only this normalized value, so it must be refreshed
            // whenever the offset changes; a zero offset gives a zero direction and puts the
            // camera on the target.
            _unitOffsetDirection = _cameraOffset.normalized;
        }

        private Vector3 GetDesiredPosition()
        {
            return _target.position + _offsetDistance * _unitOffsetDirection;
        }
    }
}
