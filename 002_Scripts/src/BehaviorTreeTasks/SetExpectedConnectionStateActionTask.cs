/*
 * Action that records _expectedConnectionState on the singleton expected-connection-state tracker
 * and ends successfully at once.
 */
using AppFlow;
using AppFlow.Behaviours;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class SetExpectedConnectionStateActionTask : ActionTask
    {

        private IExpectedConnectionStateTracker _expectedStateTracker;

        public ExpectedConnectionState _expectedConnectionState;

        /// <summary>
        /// Looks the tracker up lazily from the ExpectedConnectionStateTrackerBehaviour singleton
        /// and caches it, so it is only found when the task first runs.
        /// </summary>
        private IExpectedConnectionStateTracker ExpectedStateTracker
        {
            get
            {
                if (_expectedStateTracker == null)
                {
                    _expectedStateTracker = SingletonBehaviour<ExpectedConnectionStateTrackerBehaviour>.Instance;
                }
                return _expectedStateTracker;
            }
        }

        protected override void OnExecute()
        {
            // Passes false as the second argument on every call.
            ExpectedStateTracker.SetExpectedConnectionState(_expectedConnectionState, false);

            EndAction(true);

            base.OnExecute();
        }
    }
}
