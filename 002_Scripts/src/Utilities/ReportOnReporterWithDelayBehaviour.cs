/*
 * Re-raises another monitor's reports after a fixed delay in seconds. Each incoming report starts
 * its own coroutine, so several quick reports each arrive a delay later. Deactivating or
 * destroying this object stops any pending ones.
 */
using ModulePresentationV2;
using System;
using System.Collections;
using UnityEngine;

namespace Utilities
{
    public class ReportOnReporterWithDelayBehaviour
        : AbstractMonitorBehaviour
    {
        [SerializeField]
        private AbstractMonitorBehaviour _monitor;

        [SerializeField]
        private float _delay;

        private void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        private void Monitor_Reported(object sender, EventArgs e)
        {
            StartCoroutine(DelayedReport());
        }

        private IEnumerator DelayedReport()
        {
            yield return new WaitForSeconds(_delay);

            OnReported(EventArgs.Empty);
        }

        private void OnDestroy()
        {
            if(_monitor != null)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
