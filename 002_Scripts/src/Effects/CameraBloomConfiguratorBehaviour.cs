/*
 * Copies a set of bloom settings onto the BloomOptimized component of a camera, or disables that
 * component. The component is looked up in Start, or whenever a camera is assigned through the
 * Camera setter. Configure applies the settings only after that lookup has found a component.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Effects
{
    public class CameraBloomConfiguratorBehaviour : MonoBehaviour
    {

        [SerializeField]
        Camera _camera;
        [SerializeField]
        BloomSettings _bloomSettings;

        [SerializeField]
        bool _shouldDisableBloom;

        public Camera Camera
        {
            set
            {
                _camera = value;
                _bloomer = GetBloomer();
            }
        }

        BloomOptimized _bloomer;

        void Start ()
        {
            if (_camera != null)
            {
                _bloomer = GetBloomer();   
            }
        }

        BloomOptimized GetBloomer()
        {
            return _camera.GetComponent<BloomOptimized>();
        }

        public void Configure()
        {
            if (_bloomer != null)
            {
                // Enabled only when the disable flag is off; the other settings are copied either
                // way.
                _bloomer.enabled = !_shouldDisableBloom;
                _bloomer.blurIterations = _bloomSettings.BlurIterations;
                _bloomer.blurSize = _bloomSettings.BlurSize;
                _bloomer.intensity = _bloomSettings.Intensity;
                _bloomer.threshold = _bloomSettings.Threshold;
            }
        }
    }
}
