using UnityEngine;

namespace Cameras
{
    /// <summary>
    /// Interface that can be implemented to give lookat rotation for a path.
    /// </summary>
    public abstract class AbstractLookAtPathBehaviour : MonoBehaviour, ILookAtPath
    {
        /// <summary>
        /// Returns the camera rotation for a path position, and sampleValue lets the rotation vary
        /// along the path.
        /// </summary>
        public abstract Quaternion GetRotation(float sampleValue, Vector3 position);
    }
}
