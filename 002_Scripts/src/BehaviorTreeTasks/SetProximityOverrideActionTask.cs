using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection.Behaviours;
using Scripts.Connection;

namespace BehaviorTreeTasks
{
    /// <summary>
    /// Turns the connection adapter's proximity override on or off and succeeds at once.
    /// </summary>
    [Category("Sytavan Tasks/Connection")]
    public class SetProximityOverrideActionTask : ActionTask
    {
        public bool EnableProximityOverride;

        private IConnectionAdapter _connectionAdapter;

        private IConnectionAdapter ConnectionAdapter
        {
            get
            {
                if (_connectionAdapter == null)
                {
                    // The adapter singleton is resolved on first use and cached.
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        protected override void OnExecute()
        {
            ConnectionAdapter.ProximityOverride = EnableProximityOverride;

            EndAction(true);

            base.OnExecute();
        }
    }
}
