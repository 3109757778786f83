/*
 * Adds a push away from nearby avoidance points to a velocity written through the Velocity setter.
 * Nothing is computed on write; each read of Velocity walks every point, adds its avoidance vector
 * and clamps the result.
 */
using Scripts.Drive;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class AvoidanceVelocityProvider : IVelocityProvider, ICleanable
    {
        private AvoidancePoint[] _avoidancePoints;
        private Transform _transform;
        private Vector3 _inputVelocity = Vector3.zero;

        public AvoidanceVelocityProvider(AvoidancePoint[] avoidancePoints, Transform transform)
        {
            _avoidancePoints = avoidancePoints;
            _transform = transform;
        }

        public Vector3 Velocity
        {
            get { return GetAvoidedVelocity(); }
            set { _inputVelocity = value; }
        }

        public void Cleanup()
        {
        }

        private Vector3 GetAvoidedVelocity()
        {
            var avoidedVelocity = _inputVelocity;
            if (_avoidancePoints != null)
            {
                foreach (var avoidancePoint in _avoidancePoints)
                {
                    Vector3 objPosition = avoidancePoint.Transform.position;

                    Vector3 objPoint = _transform.position - objPosition;
                    Vector3 avoidanceVelocity = GetAvoidanceVelocity(avoidancePoint, objPoint);
                    avoidedVelocity += avoidanceVelocity;
                    // Clamping x and z to [-1, 1] and zeroing y happen after each point, so the
                    // order of the points can change the sum. With no points, the input is
                    // returned unclamped.
                    avoidedVelocity.x = Mathf.Clamp(avoidedVelocity.x, -1f, 1f);
                    avoidedVelocity.z = Mathf.Clamp(avoidedVelocity.z, -1f, 1f);
                    avoidedVelocity.y = 0f;
                }
            }
            return avoidedVelocity;
        }

        private static Vector3 GetAvoidanceVelocity(AvoidancePoint point, Vector3 diff)
        {
            var velocity = new Vector3();
            var distance = diff.magnitude;
            if (diff.magnitude <= point._radius)
            {
                // Strength falls linearly from 1 at the no-go edge to 0 at the outer radius, and
                // exceeds 1 inside the no-go radius. Example: radius 3, no-go radius 1 and the
                // actor 2 away give a zone of 2, a distance of 1 and a strength of 0.5.
                var speedRestrictionZone = point._radius - point._noGoRadius;
                distance -= point._noGoRadius;

                var avoidanceStrength = FloatExtensions.NearlyEqual(distance, 0f) 
                    ? 1f
                    : 1f - distance / speedRestrictionZone;

                // diff points from the avoidance point to the actor, so the push is away from the
                // point; its y part is still included before normalizing.
                velocity = diff.normalized;
                velocity *= avoidanceStrength;
            }

            return velocity;
        }
    }
}
