/*
 * Action that fires the open or close trigger on a door Animator according to a blackboard
 * DoorState, then ends successfully without waiting.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks")]
    public class TriggerDoorAnimationStateActionTask : ActionTask
    {
        public enum DoorState
        {
            Open,
            Close
        }

        /// <summary>
        /// These names must match the trigger parameters in the door's Animator controller.
        /// </summary>
        private const string _doorOpenTriggerName = "open";
        private const string _doorCloseTriggerName = "close";

        [ParadoxNotion.Design.RequiredField]
        public BBParameter<Animator> _doorAnimator;

        [ParadoxNotion.Design.RequiredField]
        public BBParameter<DoorState> _state;

        protected override void OnExecute()
        {
            // Any value other than Open, including a value cast outside the enum, fires the close
            // trigger.
            if (_state.value == DoorState.Open)
            {
                _doorAnimator.value.SetTrigger(_doorOpenTriggerName);
            }
            else
            {
                _doorAnimator.value.SetTrigger(_doorCloseTriggerName);
            }

            base.OnExecute();
            EndAction(true);
        }
    }
}
