/*
 * Action that sets GestureEnabled on a blackboard-bound gesture reporter to _setEnabled and ends
 * successfully immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class SetGestureEnabledActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<global::Gestures.IGestureReporter> _gestureReporter;
        public bool _setEnabled;

        protected override void OnExecute()
        {
            _gestureReporter.value.GestureEnabled = _setEnabled;

            EndAction(true);
        }
    }
}
