/*
 * Behaviour-tree action that sets up a DynamicCameraBehaviour from blackboard values and succeeds
 * in the same call. It applies the camera and look-at offsets first, then the follow flag.
 */
using Cameras;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class ChangeCameraModeActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<DynamicCameraBehaviour> _driveCamera;

        [RequiredField]
        public bool _follow;

        public BBParameter<Vector3> _lookAtOffset;

        public BBParameter<Vector3> _cameraOffset;

        protected override void OnExecute()
        {
            _driveCamera.value.SetOffset(_cameraOffset.value, _lookAtOffset.value);
            _driveCamera.value.SetShouldFollowTarget(_follow);
            
            // Ends at once; the task never waits on the camera.
            EndAction(true);
            base.OnExecute();
        }
    }
}
