/*
 * Limits the drive directions a velocity provider allows while something is inside this trigger,
 * and restores all four directions on exit.
 */
using Scripts.Drive;
using UnityEngine;

namespace Scripts.Effects.Collisions
{
    public class RestrictedMovementInTriggerBehaviour : MonoBehaviour
    {
        private const DriveDirection All = DriveDirection.Forward | DriveDirection.Backward | DriveDirection.Right |
            DriveDirection.Left;

        [SerializeField]
        private DriveDirection _restrictedDirections;

        [SerializeField]
        [Attributes.Require]
        private RestrictedVelocityProviderBehaviour _restrictedVelocityProvider;

        /// <summary>
        /// Any collider causes the change; there is no check on which object entered or left.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            _restrictedVelocityProvider.SetAllowedDirections(_restrictedDirections);
        }

        void OnTriggerExit(Collider other)
        {
            _restrictedVelocityProvider.SetAllowedDirections(All);
        }


    }
}
