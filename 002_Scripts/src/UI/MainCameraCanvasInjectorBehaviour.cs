/*
 * In Awake, sets the canvas's world camera to Camera.main and, if a bloom configurator is
 * assigned, gives it the same camera and configures it. The canvas scaler is disabled in Awake and
 * re-enabled in Start, so it resumes only after the camera is set.
 */
using Effects;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Behaviour that sets the main camera as the world camera of this Canvas.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class MainCameraCanvasInjectorBehaviour : MonoBehaviour
    {
        [SerializeField]
        private CameraBloomConfiguratorBehaviour _bloomConfigurator;

        private UnityEngine.UI.CanvasScaler _scaler;

        void Awake()
        {
            var mainCamera = Camera.main;
            var thisCanvas = GetComponent<Canvas>();
            _scaler = thisCanvas.GetComponent<UnityEngine.UI.CanvasScaler>();
            _scaler.enabled = false;
            thisCanvas.worldCamera = mainCamera;

            if (_bloomConfigurator != null)
            {
                _bloomConfigurator.Camera = mainCamera;
                _bloomConfigurator.Configure();
            }
        }

        void Start()
        {
            _scaler.enabled = true;
        }
    }
}
