/*
 * Action that deactivates one camera's GameObject, activates another's, and moves the activated
 * camera to its parent's origin.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks")]
    public class SwitchCameraActionTask : ActionTask
    {
        [ParadoxNotion.Design.RequiredField]
        public BBParameter<Camera> _cameraToEnable;

        [ParadoxNotion.Design.RequiredField]
        public BBParameter<Camera> _cameraToDisable;


        protected override void OnExecute()
        {
            // Disabling comes first, so if both parameters name the same camera it ends up active.
            _cameraToDisable.value.gameObject.SetActive(false);

            _cameraToEnable.value.gameObject.SetActive(true);

            _cameraToEnable.value.transform.localPosition = Vector3.zero;

            base.OnExecute();
            EndAction(true);
        }
    }
}
