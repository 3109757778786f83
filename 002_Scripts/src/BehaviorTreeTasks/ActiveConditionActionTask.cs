/*
 * Action task that waits on an active condition behaviour and succeeds the first time it raises
 * Met. The handler is attached on each execution and detached on stop while the blackboard value
 * is set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ConditionsV2;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class ActiveConditionActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AbstractActiveConditionBehaviour> _activeCondition;

        protected override void OnExecute()
        {
            _activeCondition.value.Met += ActiveCondition_Met;
        }

        private void ActiveCondition_Met(object sender, ConditionMetEventArgs e)
        {
            EndAction(true);
        }

        protected override void OnStop()
        {
            if (!_activeCondition.isNull)
            {
                _activeCondition.value.Met -= ActiveCondition_Met;
            }

            base.OnStop();
        }
    }
}
