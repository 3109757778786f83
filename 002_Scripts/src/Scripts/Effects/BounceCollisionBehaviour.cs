/*
 * A collider that, on contact, gives any object carrying the bouncer component an explosion push
 * from a point placed relative to the game camera.
 */
using Cameras;
using UnityEngine;

namespace Scripts.Effects
{
    [RequireComponent(typeof(Collider))]
    public class BounceCollisionBehaviour : MonoBehaviour
    {
        [SerializeField]
        bool _reverse;

        [SerializeField]
        float _exaggeration = 2;

        void OnCollisionEnter(Collision collision)
        {
            var collidedWithGameObject = collision.gameObject;

            var bouncer = collidedWithGameObject.GetComponent<CollisionBouncerBehaviour>();

            if (bouncer != null)
            {
                bouncer.Bounce(_exaggeration, collision, _reverse);
            }
        }
    }

    [RequireComponent(typeof(Rigidbody))]
    public class CollisionBouncerBehaviour : MonoBehaviour
    {
        public void Bounce(float exaggeration, Collision collision, bool reverse = false)
        {
            var cam = SingletonBehaviour<CameraProviderBehaviour>.Instance.GameCamera;

            var vec = this.transform.position - cam.transform.position;

            var direction = vec.normalized * exaggeration;

            var rigidBody = GetComponent<Rigidbody>();

            // The origin sits beyond the object on the far side from the camera, at the object's
            // own height, so the push drives the object back toward the camera.
            var explosionOrigin = direction + transform.position;

            explosionOrigin.y = transform.position.y;

            if (reverse)
            {
                // Mirrors the origin through this object, so the push points the other way.
                explosionOrigin = transform.position * 2 - explosionOrigin;
            }

            // The radius is exaggeration plus 1, so the origin always falls inside it. With an
            // exaggeration of 2, the origin is at most 2 units away and the radius is 3.
            rigidBody.AddExplosionForce(10, explosionOrigin, exaggeration + 1, 0.0f, ForceMode.VelocityChange);

        }
    }
}
