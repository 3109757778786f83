/*
 * Lets a caller raise this monitor's Reported event on demand, with empty arguments.
 */
using UnityEngine;
using ModulePresentationV2;

public class TransitionPassthroughReporterBehaviour : AbstractMonitorBehaviour
{

	#region public

	public void SendReport()
	{
		OnReported(System.EventArgs.Empty);
	}

	#endregion
}
