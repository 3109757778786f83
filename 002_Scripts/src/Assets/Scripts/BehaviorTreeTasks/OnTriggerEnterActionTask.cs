/*
 * Hooks the inherited trigger's enter event, and optionally its inside event, to the inherited
 * OnTriggerTriggered handler while the action runs. OnStop unhooks the same events when the
 * trigger parameter is set.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Utilities;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class OnTriggerEnterActionTask : AbstractOnTriggerActionTask
    {
        /// <summary>
        /// When true, already being inside the trigger also counts, so the same handler is added to
        /// OnInside. Keep this flag unchanged between OnExecute and OnStop so that the matching
        /// handler is removed.
        /// </summary>
        public bool _alreadyInCountsAsEntered = false;

        protected override void OnExecute()
        {
            _trigger.value.OnEnter += OnTriggerTriggered;
            if (_alreadyInCountsAsEntered)
            {
                _trigger.value.OnInside += OnTriggerTriggered;
            }

            base.OnExecute();
        }

        protected override void OnStop()
        {
            if (!_trigger.isNull)
            {
                _trigger.value.OnEnter -= OnTriggerTriggered;
                if (_alreadyInCountsAsEntered)
                {
                    _trigger.value.OnInside -= OnTriggerTriggered;
                }
            }

            base.OnStop();
        }
    }
}
