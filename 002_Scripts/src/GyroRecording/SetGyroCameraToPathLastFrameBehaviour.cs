/*
 * Moves this object to the final pose of a camera path or, when no path is set, of an animation
 * clip. Ticking the serialized flag in the inspector triggers one snap on the next Update and
 * clears the flag.
 */
using Cameras;
using UnityEngine;

namespace GyroRecording {

    public class SetGyroCameraToPathLastFrameBehaviour : MonoBehaviour {

        [SerializeField]
        private AbstractCameraPathBehaviour _cameraPath;

        [SerializeField]
        private AnimationClip _clip;

        [SerializeField]
        private Transform _transform;

        [SerializeField]
        private bool _snapToPathEnd;

        private void Update() {

            if (_snapToPathEnd) {
                _snapToPathEnd = false;
                SnapToPathEnd();
            }
        }

        public void SnapToPathEnd() {
            if (_cameraPath != null) {
                Vector3 position;
                Quaternion rotation;
                float timeRemaining, speedAdjustment;

                // Only the position and rotation outputs are used; the remaining time and speed
                // outputs are discarded.
                _cameraPath.GetPositionRotationAndSpeed(out position, out rotation, out timeRemaining, out speedAdjustment, 1.0f);

                transform.position = position;
                transform.rotation = rotation;
            }
            else if (_clip != null) {
                // Sampling at the clip length poses _transform's object at the clip's last frame.
                // This object then copies that world pose.
                float clipSampleTime = _clip.length;
                _clip.SampleAnimation (_transform.gameObject, clipSampleTime);
                transform.position = _transform.position;
                transform.rotation = _transform.rotation;
            }
        }
    }
}
