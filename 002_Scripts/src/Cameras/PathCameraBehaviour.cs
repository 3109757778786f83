/*
 * Moves the camera object toward whatever ICameraPath it was given, easing position and rotation
 * each frame toward the pose the path samples. SetPath activates the path, turns off the camera
 * enabled for the previous path, can snap to the path's start, and then turns on either the
 * cutscene path's own camera or the game camera from CameraProviderBehaviour. AtPathEnd holds the
 * path's completion as of the last Update.
 */
using AssemblyCSharp;
using UnityEngine;

namespace Cameras
{
    public class PathCameraBehaviour : MonoBehaviour
    {
        private ICameraPath _cameraPath;

        private Utilities.ISamplingValueEvaluator _samplingValueEvaluator;

        public bool AtPathEnd { get; private set; }

        private bool _previousCameraWasCutscene;

        private Camera _previousCamera;

        public void SetPath(ICameraPath path)
        {
            _cameraPath = path;
            // Activate runs before the snap, so the path's sampler or animator trigger is started
            // before its first sample is read.
            _cameraPath.Activate();

            if (_previousCamera != null)
            {
                _previousCamera.gameObject.SetActive(false);
                _previousCamera = null;
            }

            // SnapToPathBeginning reads _cameraPath, so it must run after the assignment above.
            if (path.SnapToBeginning())
            {
                SnapToPathBeginning();
            }

            CutscenePathWrapperBehaviour cutscenePath = _cameraPath as CutscenePathWrapperBehaviour;
            if (cutscenePath != null)
            {
                cutscenePath._cutsceneCamera.gameObject.SetActive(true);
                _previousCamera = cutscenePath._cutsceneCamera;
                _previousCameraWasCutscene = true;

            }
            else
            {
                SingletonBehaviour<CameraProviderBehaviour>.Instance.GameCamera.gameObject.SetActive(true);
                _previousCamera = SingletonBehaviour<CameraProviderBehaviour>.Instance.GameCamera;
                _previousCameraWasCutscene = false;
            }

        }

        public void SetSamplingValueEvaluator(Utilities.ISamplingValueEvaluator samplingValueEvaluator)
        {
            _samplingValueEvaluator = samplingValueEvaluator;
        }

        private void Update()
        {
            if (_cameraPath != null)
            {
                LerpToPositionAndRotation();
            }
        }

        private void LerpToPositionAndRotation()
        {
            Vector3 position;
            Quaternion rotation;
            float speed;
            float portionCompleted;

            _cameraPath.GetPositionRotationAndSpeed(out position, out rotation, out speed, out portionCompleted);

            // Cutscene paths report 1 only once their animator is in its end state, so AtPathEnd
            // becomes true at that point.
            AtPathEnd = portionCompleted >= 1f;

            if (!transform.position.NearlyEqual(position))
            {
                // The blend factor is deltaTime times speed. For example, 0.02 s at speed 5 covers
                // 10% of the remaining gap per frame. Lerp clamps factors above 1, so the camera
                // then lands on the target at once. A speed of 0, which cutscene paths return,
                // leaves the camera where it is.
                Vector3 newPosition = Vector3.Lerp(transform.position, position, Time.deltaTime * speed);
                transform.position = newPosition;
            }

            Quaternion newRotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * speed);
            transform.rotation = newRotation;
        }

        public void SnapToPathBeginning()
        {
            Vector3 position;
            Quaternion rotation;
            float speed;
            float portionCompleted;

            // Passing 0 skips the sampler and takes the pose at the very start of the path.
            _cameraPath.GetPositionRotationAndSpeed(out position, out rotation, out speed, out portionCompleted, 0);

            transform.position = position;
            transform.rotation = rotation;
        }
    }
}
