/*
 * Monitor component that reports each time its assigned timer finishes; it hooks the timer in
 * Awake, so the timer must be assigned by then.
 */
using System;
using UnityEngine;

namespace ModulePresentationV2
{
    public class MonitorReportedOnTimerEndedBehaviour : AbstractMonitorBehaviour
    {
        [SerializeField] private TimerBehaviour _timer;

        void Awake()
        {
            _timer.Finished += HandleFinished;
        }

        private void HandleFinished(object sender, EventArgs e)
        {
            OnReported(EventArgs.Empty);
        }

        private void OnDestroy()
        {
            _timer.Finished -= HandleFinished;
        }
    }
}
