/*
 * Adds one torque, expressed in the agent Rigidbody's local axes, and succeeds in the same frame
 * without waiting for the rotation.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class RotateObjectActionTask : ActionTask<Rigidbody>
    {
        [RequiredField]
        public BBParameter<Vector3> _rotationalForce;

        protected override void OnExecute()
        {
            var rb = agent;
            rb.AddRelativeTorque(_rotationalForce.value);

            EndAction(true);
        }
    }
}
