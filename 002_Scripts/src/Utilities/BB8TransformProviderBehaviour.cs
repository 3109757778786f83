/*
 * Singleton behaviour that exposes a Transform assigned in the inspector through a read-only
 * property.
 */
using UnityEngine;

namespace Utilities
{
    class BB8TransformProviderBehaviour :
        SingletonBehaviour<BB8TransformProviderBehaviour>
    {
        [Attributes.Require]
        [SerializeField]
        Transform _bb8Transform;

        public Transform BB8Transform
        {
            get
            {
                return _bb8Transform;
            }
        }
    }
}
