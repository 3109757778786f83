/*
 * Behaviour-tree action that tells the force awareness adapter singleton to enter its mode and
 * succeeds immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Connection;
using Connection.Behaviours;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class EnterForceAwarenessModeActionTask : ActionTask
    {
        private IForceAwarenessAdapter _forceAwarenessAdapter;

        /// <summary>
        /// Looks up the singleton only while the field is still null, so later executions reuse the
        /// cached instance.
        /// </summary>
        private IForceAwarenessAdapter ForceAwarenessAdapter
        {
            get
            {
                if (_forceAwarenessAdapter == null)
                {
                    _forceAwarenessAdapter = SingletonBehaviour<ForceBandForceAwarenessAdapterBehaviour>.Instance;
                }
                return _forceAwarenessAdapter;
            }
        }

        protected override void OnExecute()
        {
            ForceAwarenessAdapter.EnterForceAwarenessMode();
            EndAction(true);
        }
    }
}
