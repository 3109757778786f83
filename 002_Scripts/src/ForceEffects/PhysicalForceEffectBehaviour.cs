/*
 * A pooled projectile that moves in a straight line at a set speed until it has covered its
 * maximum distance, then deactivates itself. Activate places and aims it. Each frame it sets its
 * material distortion, moves forward and checks the distance covered. The force it reports and the
 * distortion both follow the same curve, sampled at the fraction of the distance covered.
 */
using UnityEngine;

namespace ForceEffects
{
    [RequireComponent(typeof(SphereCollider))]
    public class PhysicalForceEffectBehaviour : MonoBehaviour
    {

        [SerializeField]
        AnimationCurve _forceMagnitudeCurve;

        [SerializeField]
        float _forceMagnitudeMultiplier;

        [SerializeField]
        float _effectDistortionMultiplier;

        [SerializeField]
        float _speed;

        [SerializeField]
        float _maxDistance;

        [SerializeField]
        MeshRenderer _effectRenderer;

        Vector3 _velocity;

        float _distanceTravelled;

        int _distortionPropertyId;


        void Awake()
        {
            // Forced to a trigger so that receivers get OnTriggerEnter instead of a physical
            // collision.
            GetComponent<SphereCollider>().isTrigger = true;

            _distortionPropertyId = Shader.PropertyToID("_BumpAmt");
        }

        public void Activate(Vector3 origin, Vector3 direction)
        {
            _velocity = direction * _speed;

            _distanceTravelled = 0;

            transform.position = origin;

            transform.LookAt(transform.position + _velocity);

            gameObject.SetActive(true);
        }

        public Vector3 Force
        {
            get { return (_velocity.normalized * GetForceMagnitude()); }
        }

        private float GetForceMagnitude()
        {
            // With a max distance of 10 and 5 travelled, the curve is read at 0.5. A curve value
            // of 0.8 with a multiplier of 20 then gives a magnitude of 16.
            return _forceMagnitudeCurve.Evaluate(_distanceTravelled / _maxDistance) * _forceMagnitudeMultiplier;
        }

        private void SetMaterialDistortionAmount()
        {
            var distortion = _forceMagnitudeCurve.Evaluate(_distanceTravelled / _maxDistance) *
                             _effectDistortionMultiplier;

            _effectRenderer.material.SetFloat(_distortionPropertyId, distortion);
        }

        void Update()
        {
            SetMaterialDistortionAmount();

            transform.position += _velocity * Time.deltaTime;

            _distanceTravelled += _velocity.magnitude * Time.deltaTime;

            if (_distanceTravelled >= _maxDistance)
            {
                gameObject.SetActive(false);
            }

        }
    }  
}
