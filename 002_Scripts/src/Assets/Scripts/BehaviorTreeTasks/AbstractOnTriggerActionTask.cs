/*
 * Base for NodeCanvas action tasks that succeed on a trigger callback, holding a required
 * blackboard reference to a FireEventsOnTriggerBehaviour. An _isActive flag is raised in OnExecute
 * and lowered in OnInit and OnStop, so OnTriggerTriggered ends the action only while the task is
 * running.
 */
using ParadoxNotion.Design;
using System;
using NodeCanvas.Framework;
using UnityEngine;
using Utilities;

namespace Assets.Scripts.BehaviorTreeTasks
{
    public abstract class AbstractOnTriggerActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<FireEventsOnTriggerBehaviour> _trigger;

        private bool _isActive = false;

        protected AbstractOnTriggerActionTask () { }

        protected void OnTriggerTriggered(object sender, EventArgs e)
        {
            if (_isActive)
            {
                // Clearing the flag before EndAction makes any further callback in the same run do
                // nothing.
                _isActive = false;
                EndAction(true);
            }
        }

        protected override string OnInit()
        {
            _isActive = false;
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            base.OnExecute();
            _isActive = true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _isActive = false;
        }
    }
}
