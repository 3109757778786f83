/*
 * Keeps a pool of force effect objects and launches one from the pathing camera whenever a force
 * push gesture is reported. Awake fills the pool, parents each object to this spawner and
 * deactivates it, then subscribes to the reporter. A spawn takes the first inactive object.
 * Effects deactivate themselves at the end of their travel, which returns them to the pool.
 */
using System.Collections.Generic;
using Cameras;
using Gestures;
using UnityEngine;

namespace ForceEffects
{
    public class ForcePushEffectSpawnerBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private ForcePushGestureReporterBehaviour _forcePushGestureReporter;

        [SerializeField]
        private Vector3 _spawnPointOffset;

        [SerializeField]
        [Attributes.Require]
        private GameObject _sourceForceEffectObject;

        [SerializeField]
        private int _initialPoolSize;

        private List<PhysicalForceEffectBehaviour> _forceEffectPool =
            new List<PhysicalForceEffectBehaviour>();

        void Awake()
        {
            // The source object itself is the first pool entry, so the loop starts at 1. A pool
            // size of 4 gives the source plus 3 copies, and a size of 0 or 1 gives only the
            // source.
            AddForceEffectObject(_sourceForceEffectObject);

            for (int i = 1; i < _initialPoolSize; i++)
            {
                var copy = Instantiate(_sourceForceEffectObject);

                AddForceEffectObject(copy);
            }

            _forcePushGestureReporter.Reported += ForcePushGestureReporter_Reported;
        }

        private void AddForceEffectObject(GameObject forceEffectObject)
        {
            forceEffectObject.transform.parent = transform;
            _forceEffectPool.Add(forceEffectObject.GetComponent<PhysicalForceEffectBehaviour>());
            forceEffectObject.SetActive(false);
        }

        void OnDestroy()
        {
            if (_forcePushGestureReporter != null)
            {
                _forcePushGestureReporter.Reported -= ForcePushGestureReporter_Reported;
            }
        }

        void ForcePushGestureReporter_Reported(object sender, System.EventArgs e)
        {
            // The spawn point is the camera position plus a world-space offset, and the direction
            // is the camera's forward vector.
            SpawnEffect(SingletonBehaviour<CameraProviderBehaviour>.Instance.PathingCamera.transform.position + _spawnPointOffset,
                SingletonBehaviour<CameraProviderBehaviour>.Instance.PathingCamera.transform.forward.normalized);
        }

        void SpawnEffect(Vector3 origin, Vector3 direction)
        {
            var forceEffect = GetInactiveEffect();

            // When every pooled effect is active, the push is dropped.
            if (forceEffect != null)
            {
                forceEffect.Activate(origin, direction);
            }
        }

        PhysicalForceEffectBehaviour GetInactiveEffect()
        {
            PhysicalForceEffectBehaviour inactiveEffect = null;

            foreach (var forceEffect in _forceEffectPool)
            {
                if (!forceEffect.gameObject.activeSelf)
                {
                    inactiveEffect = forceEffect;
                    break;
                }
            }

            return inactiveEffect;
        }
    }
}
