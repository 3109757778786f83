/*
 * Tests for ground by casting a ray straight down from the object's position each time IsGrounded
 * is read.
 */
using Connection;
using UnityEngine;

namespace Scripts.Drive
{
    [RequireComponent(typeof(Collider))]
    public class GroundCheckBehaviour : MonoBehaviour, IGroundCheckProvider
    {
        /// <summary>
        /// Mirrors the last IsGrounded result and changes only when IsGrounded is read.
        /// </summary>
        public bool _onGround = false;
        private float _rayCastDist;

        public bool IsGrounded
        {
            get { return RayCastHitGround(); }
        }

        private void Awake()
        {
            var BoderBox = gameObject.GetComponent<Collider>();
            // Half the collider's world height plus 0.1, cached once. For example, a box 1 unit
            // tall gives a ray of 0.6.
            _rayCastDist = BoderBox.bounds.extents.y + 0.1f;
        }

        private bool RayCastHitGround()
        {
            if (Physics.Raycast(transform.position, Vector3.down, _rayCastDist))
            {
                _onGround = true;
                return true;
            }
            _onGround = false;
            return false;
        }
    }
}
