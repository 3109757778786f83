using UnityEngine;

namespace Cameras
{
    /// <summary>
    /// Tool for testing camera paths without running through the whole game. Add your pathcamera to the field PathCamera and the cameraPath to the
    /// cameraPath slot, then manually drag the PathScrubber slider to scrub through the path.
    /// </summary>
    public class CameraPathTesterBehaviour : MonoBehaviour {
        /// <summary>
        /// Scene fields for scrubbing a path by hand in the editor, and _pathScrubber is clamped to
        /// 0..1 by the Range attribute.
        /// </summary>
        public PathCameraBehaviour _pathCamera;
        public AbstractCameraPathBehaviour _cameraPath;
        public AbstractCameraPathBehaviour _lookAtPath;
        public Utilities.AbstractSamplingValueEvaluatorBehaviour _pathEvaluator;
        public Transform _evaluatorTarget;

        [Range(0f, 1f)]
        public float _pathScrubber;
    }
}
