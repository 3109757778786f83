/*
 * Behaviour-tree action that writes _message to the Unity console behind a fixed prefix and
 * succeeds at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    public class DebugLoggerActionTask : ActionTask
    {
        [RequiredField]
        public string _message;

        protected override void OnExecute()
        {
            Debug.Log("DebugLoggerActionTask + Message: " + _message);
            EndAction(true);
            base.OnExecute();
        }
    }
}
