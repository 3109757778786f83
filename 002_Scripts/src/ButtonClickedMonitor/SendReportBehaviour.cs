/*
 * Raises the monitor's report, with empty arguments, each time SendReport is called.
 */
using ModulePresentationV2;
using System;

namespace ButtonClickedMonitor
{
	public class SendReportBehaviour : AbstractMonitorBehaviour
	{
		public void SendReport()
		{
			OnReported(EventArgs.Empty);
		}
	}
}
