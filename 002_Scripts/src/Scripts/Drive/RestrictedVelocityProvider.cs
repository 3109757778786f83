/*
 * Clamps the stored velocity to the allowed drive directions each time it is read. Any x or z
 * value pointing a disallowed way becomes 0, and y always becomes 0. Unlike
 * RestrictedMovementVelocityProvider, the allowed set can only be replaced.
 */
using System;
using Attributes;
using UnityEngine;

namespace Scripts.Drive
{
    public class RestrictedVelocityProvider : IRestrictedVelocityProvider
    {
        /// <summary>
        /// Holds 0 until SetAllowedDirections runs, so until then every direction with a nonzero
        /// flag counts as disallowed.
        /// </summary>
        private DriveDirection _allowedDirections;

        private Vector3 _inputVelocity = Vector3.zero;

        public Vector3 Velocity
        {
            get { return GetRestrictedVelocity(); }
            set
            {
                _inputVelocity = value;
            }
        }

        private Vector3 GetRestrictedVelocity()
        {
            var z = _inputVelocity.z;
            var x = _inputVelocity.x;

            var values = Enum.GetValues(typeof(DriveDirection));

            foreach (var dir in values)
            {
                if (!DirectionAllowed((DriveDirection)dir))
                {
                    switch ((DriveDirection)dir)
                    {
                        case DriveDirection.Forward:
                            // Example: with Left|Right allowed and input (-2,5,4), Forward makes z
                            // 0 and Backward keeps it 0, while x stays -2, giving (-2,0,0).
                            z = Mathf.Min(z, 0);
                            break;
                        case DriveDirection.Backward:
                            z = Mathf.Max(z, 0);
                            break;
                        case DriveDirection.Left:
                            x = Mathf.Max(x, 0);
                            break;
                        case DriveDirection.Right:
                            x = Mathf.Min(x, 0);
                            break;
                    }
                }
            }

            return new Vector3(x, 0, z);
        }

        private bool DirectionAllowed(DriveDirection direction)
        {
            // A composite value passes only when every one of its bits is allowed.
            return ((_allowedDirections & direction) == direction);
        }

        public void SetAllowedDirections(DriveDirection allowedDirections)
        {
            _allowedDirections = allowedDirections;
        }

        public void Cleanup()
        {
            
        }
    }
}
