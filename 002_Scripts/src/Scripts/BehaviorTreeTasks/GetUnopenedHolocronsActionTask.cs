/*
 * Behaviour-tree action that asks the force awareness adapter for holocron counts and keeps
 * running until they arrive. The handler succeeds when any rarity has a count above zero. It fails
 * when every count is zero or there are no counts. OnStop detaches the handler that OnExecute
 * subscribed.
 */
using Connection;
using Connection.Behaviours;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks/Force Awareness")]
    public class GetUnopenedHolocronsActionTask : ActionTask
    {
        private IForceAwarenessAdapter _forceAwarenessAdapter;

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
            ForceAwarenessAdapter.HolocronCountReceived += ForceAwarenessAdapter_HolocronCountReceived;
            ForceAwarenessAdapter.CheckForHoloCounts();
        }

        private void ForceAwarenessAdapter_HolocronCountReceived(object sender, HolocronCountReceivedEventArgs e)
        {
            bool found = false;
            // Stops at the first positive count: counts of 0 and 2 give success, while all zeros
            // give failure.
            foreach (var keyValuePair in e.RarityCounts)
            {
                if (keyValuePair.Value > 0)
                {
                    found = true;
                    break;
                }
            }
            EndAction(found);
        }

        protected override void OnStop()
        {
            ForceAwarenessAdapter.HolocronCountReceived -= ForceAwarenessAdapter_HolocronCountReceived;
        }
    }
}
