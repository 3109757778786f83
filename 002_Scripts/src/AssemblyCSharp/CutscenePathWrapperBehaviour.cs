using Cameras;
using UnityEngine;
using Utilities;

namespace AssemblyCSharp
{
    /// <summary>
    /// Specialized path for animating with trigger (field _triggerName) and playing back a camera cutscene. The path counts as completed
    /// once the animator reaches the state Base Layer.PathEnd.
    /// </summary>
    public class CutscenePathWrapperBehaviour : AbstractCameraPathBehaviour {
        [SerializeField]
        private Animator _cutsceneAnimator;

        public Camera _cutsceneCamera;

        [SerializeField]
        private string _triggerName = "start";

        public override void RefreshPath() {}

        /// <summary>
        /// Does not call base, so no sampler is activated, and progress comes only from the
        /// animator state.
        /// </summary>
        public override void Activate() {
            _cutsceneAnimator.SetTrigger(_triggerName);
        }

        public override void GetPositionRotationAndSpeed(out Vector3 position, out Quaternion rotation, out float speed, out float portionCompleted,
            float samplingValue = -1f)
        {
            // The cutscene camera moves itself, so this reports its own transform with speed 0 and
            // the path camera does not follow it.
            position = transform.position;
            rotation = transform.rotation;
            speed = 0f;

            AnimatorStateInfo stateInfo = _cutsceneAnimator.GetCurrentAnimatorStateInfo(0);
            // The path counts as finished only while layer 0 is in the state named here, so this
            // name must match the animator controller.
            int endNode = Animator.StringToHash("Base Layer.PathEnd");
            if (endNode == stateInfo.fullPathHash) {
                portionCompleted = 1f;
            } else {
                portionCompleted = 0f;
            }
        }
    }
}
