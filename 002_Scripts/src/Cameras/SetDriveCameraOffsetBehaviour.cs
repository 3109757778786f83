using Cameras;
using UnityEngine;
using Utilities;

namespace Cameras
{
    /// <summary>
    /// Helper behaviour for setting the camera offset and lookat offset of a regular drive camera (that doesn't come from a path)
    /// with the fields _cameraOffset and _lookAtOffset
    /// Triggered on trigger volume entered through utilitity class FireEventsOnTriggerBehaviour
    /// </summary>
    [RequireComponent(typeof(FireEventsOnTriggerBehaviour))]
    internal class SetDriveCameraOffsetBehaviour : MonoBehaviour
    {
        [SerializeField]
        private DynamicCameraBehaviour _dynamicCameraBehaviour;

        [SerializeField]
        private Vector3 _cameraOffset;

        [SerializeField]
        private Vector3 _lookAtOffset;

        void Awake()
        {
            // Subscribes in Awake so the subscription exists before any trigger enter event is
            // fired.
            GetComponent<FireEventsOnTriggerBehaviour>().OnEnter += TriggerEntered;
        }

        void TriggerEntered(object sender, System.EventArgs e)
        {
            // Entering the volume only sets the offsets, and nothing here resets them when the
            // volume is left.
            _dynamicCameraBehaviour.SetOffset(_cameraOffset, _lookAtOffset);
        }
    }
}
