using UnityEngine;

namespace Cameras
{
    /// <summary>
    /// Defines a camera-following path that can be dynamically evaluated over time.
    /// </summary>
    public interface ICameraPath
    {
        /// <summary>
        /// Called to cause the following camera to be immediately placed at the beginning of the camera path.
        /// </summary>
        /// <returns>True if the camera was placed at the start of the path. Otherwise returns false.</returns>
        bool SnapToBeginning();

        /// <summary>
        /// Activates the CameraPath, often causing the camera to begin to follow it.
        /// </summary>
        void Activate();

        /// <summary>
        /// Computes a new position and rotation as a function of the current normalizedValue in the range [0, 1].
        /// </summary>
        /// <param name="position">The new position on the camera path.</param>
        /// <param name="rotation">The rotation of the camera at the new position.</param>
        /// <param name="speed">The speed of the camera at the new position.</param>
        /// <param name="samplingValue">The normalized portion through the path at the new position.</param>
        void GetPositionRotationAndSpeed(out Vector3 position, out Quaternion rotation, out float speed, out float portionCompleted, float samplingValue = -1);
    }
}
