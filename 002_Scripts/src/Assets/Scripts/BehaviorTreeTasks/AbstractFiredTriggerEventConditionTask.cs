/*
 * Base condition for behaviour-tree checks that wait on a trigger volume. Subclasses attach
 * TriggeredHandler to trigger events, and the check reports true from the first such event on.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Utilities;

namespace Assets.Scripts.BehaviorTreeTasks
{
    public abstract class AbstractFiredTriggerEventConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<FireEventsOnTriggerBehaviour> _trigger;

        /// <summary>
        /// Only TriggeredHandler writes this, and nothing in this class clears it, so once set the
        /// check stays true.
        /// </summary>
        private bool _triggered;

        protected AbstractFiredTriggerEventConditionTask()
        {
        }

        protected void TriggeredHandler(object sender, EventArgs e)
        {
            UnityEngine.Debug.Log("AbstractFiredTriggerEventConditionTask + Trigger was triggered");
            _triggered = true;
        }

        protected override bool OnCheck()
        {
            return _triggered;
        }
    }
}
