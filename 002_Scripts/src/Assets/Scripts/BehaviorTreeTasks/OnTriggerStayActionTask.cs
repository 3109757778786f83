/*
 * Listens to the inherited trigger's stay event while the action runs. OnInit pushes the
 * configured stay delay onto the trigger before any execution, and OnStop unhooks the handler.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Utilities;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class OnTriggerStayActionTask : AbstractOnTriggerActionTask
    {
        /// <summary>
        /// Written to the trigger's OnStayDelay only in OnInit, not on each execution.
        /// </summary>
        public float _onStayDelay = 0f;

        protected override string OnInit()
        {
            _trigger.value.OnStayDelay = _onStayDelay;

            return base.OnInit();
        }

        protected override void OnExecute()
        {
            _trigger.value.OnStay += OnTriggerTriggered;

            base.OnExecute();
        }

        protected override void OnStop()
        {
			if (!_trigger.isNull) {
                _trigger.value.OnStay -= OnTriggerTriggered;
            }

            base.OnStop();
        }
    }
}
