/*
 * Action that switches a blackboard-bound VelocityDriverBehaviour on or off through ToggleDrive
 * and ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Scripts.Drive;

namespace BehaviourTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks")]
    public class ToggleVelocityDriverActionTask : ActionTask
    {

        [ParadoxNotion.Design.RequiredField]
        public BBParameter<VelocityDriverBehaviour> _velocityDriver;

        [ParadoxNotion.Design.RequiredField]
        public bool TurnVelocityDriverOn;

        protected override void OnExecute()
        {
            // The flag is passed straight through, so one call both enables and disables.
            _velocityDriver.value.ToggleDrive(TurnVelocityDriverOn);
            EndAction(true);
            base.OnExecute();
        }
    }
}
