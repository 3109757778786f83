using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ConditionsV2;

namespace BehaviorTreeTasks
{
    /// <summary>
    /// Succeeds when the bound active condition raises Met.
    /// </summary>
    [Category("Sytavan Tasks")]
    public class ActiveConditionActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AbstractActiveConditionBehaviour> _activeCondition;

        /// <summary>
        /// Subscribed once at init; a Met raised while the task is not running still calls
        /// EndAction.
        /// </summary>
        protected override string OnInit()
        {
            _activeCondition.value.Met += ActiveCondition_Met;
            return base.OnInit();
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
