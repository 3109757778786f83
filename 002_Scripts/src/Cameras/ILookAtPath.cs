using UnityEngine;

namespace Cameras
{
    /// <summary>
    /// The rotation depends on both the sample value and the current camera position.
    /// </summary>
    public interface ILookAtPath
    {
        /// <summary>
        /// Computes a rotation as a function of the current normalizedValue in the range [0, 1].
        /// </summary>
        /// <param name="sampleValue">The normalized value along the path.</param>
        /// <param name="position">The current position on the camera path.</param>
        /// <returns>The look at rotation.</returns>
        Quaternion GetRotation(float sampleValue, Vector3 position);
    }
}
