/*
 * Behaviour-tree action that stays running until the gesture reporter raises Reported, then
 * succeeds. The event arguments are not examined, so any report ends it.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Gestures.Behaviours;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class GestureHappenedActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AbstractGestureReporterBehaviour> _gestureReporter;

        protected override void OnExecute()
        {
            _gestureReporter.value.Reported += GestureReporter_Reported;
            base.OnExecute();
        }

        private void GestureReporter_Reported(object sender, EventArgs e)
        {
            EndAction(true);
        }

        protected override void OnStop()
        {
            // The isNull check means a blackboard value that has been cleared skips the removal;
            // the handler is added again on each execution.
            if (!_gestureReporter.isNull)
            {
                _gestureReporter.value.Reported -= GestureReporter_Reported;
            }
            
            base.OnStop();
        }
    }
}
