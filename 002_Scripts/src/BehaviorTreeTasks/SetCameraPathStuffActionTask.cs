/*
 * Action that configures the singleton pathing camera: it optionally assigns a new path,
 * optionally snaps to that path's start, and either ends at once or keeps running until the camera
 * reports AtPathEnd.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Cameras;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class SetCameraPathStuffActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AbstractCameraPathBehaviour> _path;
        public bool _snapToBeginning;
        public BBParameter<bool> _waitForPathEnd = false;

        protected override void OnExecute()
        {
            // A null path keeps the camera's current path, so _snapToBeginning then applies to
            // that path.
            if (!_path.isNull)
            {
                SingletonBehaviour<CameraProviderBehaviour>.Instance.PathingCamera.SetPath(_path.value);
            }

            if (_snapToBeginning)
            {
                SingletonBehaviour<CameraProviderBehaviour>.Instance.PathingCamera.SnapToPathBeginning();
            }

            // When waiting, the action stays running and OnUpdate polls the camera on each tick.
            if (!_waitForPathEnd.value)
            {
                EndAction(true);
            }

            base.OnExecute();
        }

        protected override void OnUpdate()
        {
            // _waitForPathEnd is read again each tick, so a change to the blackboard mid-run takes
            // effect.
            if (_waitForPathEnd.value && SingletonBehaviour<CameraProviderBehaviour>.Instance.PathingCamera.AtPathEnd)
            {
                EndAction(true);
            }
            base.OnUpdate();
        }
    }
}
