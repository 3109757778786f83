using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Exposes this transform's world-space axes. Each access reads them live, so the values follow
    /// rotation.
    /// </summary>
    public class TransformDirectionProviderBehaviour : MonoBehaviour, ITransformDirectionProvider
    {
        /// <summary>
        /// The up axis
        /// </summary>
        public Vector3 Up
        {
            get { return transform.up; }
        }

        /// <summary>
        /// The forward axis
        /// </summary>
        public Vector3 Forward
        {
            get { return transform.forward; }
        }

        /// <summary>
        /// The right axis
        /// </summary>
        public Vector3 Right
        {
            get { return transform.right; }
        }
    }
}
