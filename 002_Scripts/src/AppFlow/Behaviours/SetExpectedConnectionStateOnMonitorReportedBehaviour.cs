/*
 * Sets the app-wide expected connection state to a configured value each time the assigned monitor
 * reports. The tracker singleton is looked up lazily on the first report, so it has to exist by
 * then, not at Awake.
 */
using System;
using UnityEngine;
using ModulePresentationV2;

namespace AppFlow.Behaviours
{
    public class SetExpectedConnectionStateOnMonitorReportedBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        private ExpectedConnectionState _expectedConnectionState;

        [SerializeField]
        [Attributes.Require]
        private AbstractMonitorBehaviour _monitor;

        private IExpectedConnectionStateTracker _expectedStateTracker;
        private IExpectedConnectionStateTracker ExpectedStateTracker
        {
            get
            {
                // Caches the singleton after the first lookup that finds it; if it is null at that
                // point, the lookup runs again on the next report.
                if (null == _expectedStateTracker)
                {
                    _expectedStateTracker = SingletonBehaviour<ExpectedConnectionStateTrackerBehaviour>.Instance;
                }
                return _expectedStateTracker;
            }
        }

        private void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        private void Monitor_Reported(object sender, EventArgs e)
        {
            // Leaves forceConnect at the tracker's default.
            ExpectedStateTracker.SetExpectedConnectionState(_expectedConnectionState);
        }

        private void OnDestroy()
        {
            // The monitor may already be destroyed during teardown.
            if (null != _monitor)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
