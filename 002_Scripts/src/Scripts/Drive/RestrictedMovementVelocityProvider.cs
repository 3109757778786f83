/*
 * Limits a stored velocity to the allowed drive directions whenever it is read. The allowed set
 * can be replaced, extended or reduced. The getter clamps x and z by sign for each disallowed
 * direction and always returns y as 0.
 */
using System;
using UnityEngine;

namespace Scripts.Drive
{
    public class RestrictedMovementVelocityProvider : IMovementRestrictable, IVelocityProvider
    {
        /// <summary>
        /// Flag set; it is 0 until one of the setters runs.
        /// </summary>
        private DriveDirection _allowedDriveDirections;
        Vector3 _inputVelocity = Vector3.zero;

        public Vector3 Velocity { get
        {
            return GetDirectionRestrictedVector(_inputVelocity);
        }
            set { _inputVelocity = value; }
        }

        private Vector3 GetDirectionRestrictedVector(Vector3 originalVelocity)
        {
            var z = originalVelocity.z;
            var x = originalVelocity.x;

            var values = Enum.GetValues(typeof(DriveDirection));

            foreach (var dir in values)
            {
                // A direction counts as allowed only when all of its bits are present in the
                // allowed set.
                if ((_allowedDriveDirections & (DriveDirection)dir) != (DriveDirection) dir)
                {
                    switch ((DriveDirection) dir)
                    {
                        case DriveDirection.Forward:
                            // A disallowed Forward keeps z at or below 0 and a disallowed Backward
                            // keeps it at or above 0. A disallowed Right keeps x at or below 0 and
                            // a disallowed Left keeps it at or above 0. Enum values other than
                            // these four leave the vector unchanged.
                            z = Math.Min(z, 0);
                            break;
                        case DriveDirection.Backward:
                            z = Math.Max(z, 0);
                            break;
                        case DriveDirection.Right:
                            x = Math.Min(x, 0);
                            break;
                        case DriveDirection.Left:
                            x = Math.Max(x, 0);
                            break;
                    }
                }
            }

            // Example: with only Forward allowed and input (2,1,3), Backward keeps z at 3, Right
            // makes x 0 and Left keeps it 0, giving (0,0,3).
            var retVal = new Vector3(x, 0, z);
            return retVal;

        }

        public void SetAllowedDirections(DriveDirection allowedDirection)
        {
            _allowedDriveDirections = allowedDirection;
        }

        public void RemoveAllowedDirections(DriveDirection directionsToRemove)
        {
            // Clears the given bits, the same as allowed & ~directionsToRemove: removing
            // Left|Right from Forward|Left leaves Forward.
            _allowedDriveDirections = _allowedDriveDirections ^ (_allowedDriveDirections & directionsToRemove);
        }

        public void AddAllowedDirections(DriveDirection directionsToAdd)
        {
            _allowedDriveDirections = _allowedDriveDirections | directionsToAdd;
        }

        public void Cleanup()
        {
            
        }
    }
}
