/*
 * Re-raises another monitor's report after _delayTime. Each new report restarts the wait, so with
 * a 2-second delay, reports at 0 and 1.5 seconds yield a single report at 3.5 seconds.
 */
using ModulePresentationV2;
using System;
using System.Collections;
using UnityEngine;

namespace Utilities
{
	public class ReportOnReportedWithDelayBehaviour : AbstractMonitorBehaviour
	{
		[SerializeField]
		private AbstractMonitorBehaviour _monitor;

		[SerializeField]
		private float _delayTime;

		private void Awake()
		{
			_monitor.Reported += Monitor_Reported;
		}

		private void OnDestroy()
		{
			if (_monitor != null)
			{
				_monitor.Reported -= Monitor_Reported;
			}
		}

		private void Monitor_Reported(object sender, EventArgs e)
		{
			StopAllCoroutines();
			StartCoroutine(ReportAfterDelay());
		}

		private IEnumerator ReportAfterDelay()
		{
			yield return new WaitForSeconds(_delayTime);

			OnReported(EventArgs.Empty);
		}
	}
}
