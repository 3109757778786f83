/*
 * Action that fires the named trigger on a blackboard-bound Animator and ends successfully without
 * waiting for the animation.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks")]
    public class TriggerAnimationActionTask : ActionTask
    {
        [ParadoxNotion.Design.RequiredField]
        public BBParameter<Animator> _animator;

        [ParadoxNotion.Design.RequiredField]
        public string _triggerName;

        protected override void OnExecute()
        {
            // The name must match a trigger parameter in the Animator's controller.
            _animator.value.SetTrigger(_triggerName);

            EndAction(true);

            base.OnExecute();
        }
    }
}
