/*
 * Action that sets a blackboard transform's local rotation from the Euler angles in _newRoation.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class SetTransformRotationTask : ActionTask
    {

        [SerializeField]
        public BBParameter<Transform> _moveable;

        [SerializeField]
        public Vector3 _newRoation;

        protected override void OnExecute()
        {

            // Angles are in degrees and relative to the parent transform.
            _moveable.value.localRotation = Quaternion.Euler(_newRoation);

            // The parameterless overload ends the action as a success.
            EndAction();

            base.OnExecute();
        }
    }
}
