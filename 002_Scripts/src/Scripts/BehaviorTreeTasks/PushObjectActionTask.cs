/*
 * Applies one force to the agent Rigidbody, made of the direction vector scaled by the force
 * amount, and succeeds in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class PushObjectActionTask : ActionTask<Rigidbody>
    {
        [RequiredField] public BBParameter<Vector3> _forceVector;
        [RequiredField] public BBParameter<float> _force;

        protected override void OnExecute()
        {
            var rb = agent;
            // Example: direction (0,1,0) with force 5 adds (0,5,0) using the default force mode.
            rb.AddForce(_forceVector.value * _force.value);

            EndAction(true);
        }
    }
}
