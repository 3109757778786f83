using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Scripts.BehaviorTreeTasks
{
    /// <summary>
    /// Pushes the agent's rigidbody once and ends.
    /// </summary>
    [Category("Sytavan Tasks")]
    public class PushObjectActionTask : ActionTask<Rigidbody>
    {
        [RequiredField] public BBParameter<Vector3> _forceVector;
        [RequiredField] public BBParameter<float> _force;

        protected override void OnExecute()
        {
            var rb = agent;
            // The vector is doubled; the _force value is not applied. Example: (1,0,0) gives a
            // force of (2,0,0).
            rb.AddForce(_forceVector.value * 2f);

            EndAction(true);
        }
    }
}
