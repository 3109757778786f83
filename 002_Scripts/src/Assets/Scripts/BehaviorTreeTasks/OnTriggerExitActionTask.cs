/*
 * Hooks the inherited trigger's exit event to OnTriggerTriggered while the action runs, and
 * unhooks it in OnStop unless the trigger parameter is null.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class OnTriggerExitActionTask : AbstractOnTriggerActionTask
    {
        protected override void OnExecute()
        {
            _trigger.value.OnExit += OnTriggerTriggered;

            base.OnExecute();
        }

        protected override void OnStop()
        {
            if (!_trigger.isNull)
            {
                _trigger.value.OnExit -= OnTriggerTriggered;
            }

            base.OnStop();
        }
    }
}
