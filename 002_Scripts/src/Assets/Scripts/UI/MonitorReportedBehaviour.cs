/*
 * Exposes a public Report call that raises the monitor's report through OnReported with empty
 * arguments.
 */
using System;
using UnityEngine;
using ModulePresentationV2;

namespace Assets.Scripts.UI {

    public class MonitorReportedBehaviour : AbstractMonitorBehaviour
    {
        public void Report()
        {
            OnReported(EventArgs.Empty);
        }
    }
}
