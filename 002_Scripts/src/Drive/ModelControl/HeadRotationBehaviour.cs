/*
 * Places and turns this object on a sphere around the rigidbody so that it leans against the
 * body's acceleration. Each Update estimates acceleration from the change in velocity since the
 * last frame and reduces it to a 0.4-long direction. It smooths that direction over about one
 * second and sets the object 0.55 units from the body, tilted opposite to it.
 */
using Scripts.Drive;
using UnityEngine;

namespace Drive.ModelControl
{
    class HeadRotationBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody _rigidbody;

        private Transform _bodyTransform;
        private Vector3 _acceleration;
        private Vector3 _deltaAccelerationVel = Vector3.zero;
        private Vector3 _lastVelocity;
        private Vector3 _lastAcceleration;
        private Vector3 _smoothAcceleration;

        private float _distFromCenter;
        private void Awake()
        {
            _bodyTransform = _rigidbody.transform; 
            _distFromCenter = .55f;
            _lastVelocity = _rigidbody.velocity;
        }

        void Update()
        {
            // Only the direction is kept: a zero change normalizes to zero, and any other change
            // becomes a vector 0.4 long.
            var acceleration = ((_rigidbody.velocity - _lastVelocity) / Time.deltaTime).normalized * .4f;
            _lastVelocity = _rigidbody.velocity;
            _acceleration = Vector3.SmoothDamp(_acceleration, acceleration, ref _deltaAccelerationVel, 1f);

            // Height on a sphere of radius 0.55 for the given horizontal offset; the offset is
            // then normalized and rescaled to 0.55.
            var y = Mathf.Sqrt(_distFromCenter * _distFromCenter -
                                (_acceleration.x * _acceleration.x + _acceleration.z * _acceleration.z));

            var pos = new Vector3(-_acceleration.x, y, -_acceleration.z).normalized * .55f;

            // The object faces along the part of the acceleration perpendicular to the offset,
            // with the offset used as up.
            var right = Vector3.ProjectOnPlane(_acceleration, pos);

            transform.position = _bodyTransform.position + pos;

            var toRotation = Quaternion.LookRotation(right.normalized, pos);

            transform.rotation = Quaternion.Lerp(transform.rotation, toRotation, Time.deltaTime* .5f);
        }

        private void VelocityDriver_AdjustedHeadingUpdated(object sender, MovementDataUpdatedEventArgs e)
        {
        }

        void OnDestroy()
        {

        }

    }
}
