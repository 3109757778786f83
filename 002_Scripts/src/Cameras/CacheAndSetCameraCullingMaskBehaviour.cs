/*
 * Saves the camera's culling mask on Awake and sets it to 0, so nothing renders until
 * ResetCullingMask restores the saved mask.
 */
using UnityEngine;
using Utilities;

namespace Cameras
{

    public class CacheAndSetCameraCullingMaskBehaviour : MonoBehaviour
    {
        private Camera _camera;
        private int _cachedCullingMask;

        private void Awake()
        {
            // Needs a Camera on this GameObject.
            _camera = GetComponent<Camera>();
            _cachedCullingMask = _camera.cullingMask;

            _camera.cullingMask = 0;

        }

        public void ResetCullingMask()
        {
            _camera.cullingMask = _cachedCullingMask;
        }
    }
}
