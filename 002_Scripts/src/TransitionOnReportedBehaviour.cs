/*
 * Chains transitions: a report from _listenTo starts this starter's transition. When that
 * transition finishes, the starter reports through _sendFrom, which can drive the next link.
 */
using UnityEngine;
using ModulePresentationV2;
using Attributes;

public class TransitionOnReportedBehaviour : AbstractTransitionStarterBehaviour
{

	#region public

	public override void OnTransitionFinished()
	{
		_sendFrom.OnReported(System.EventArgs.Empty);
	}

	#endregion

	#region non-public

	[SerializeField]
	private AbstractMonitorBehaviour _listenTo;

	[SerializeField]
	private AbstractMonitorBehaviour _sendFrom;

	private void Awake()
	{
		_listenTo.Reported += this.Reporter_Reported;
	}

	private void Reporter_Reported(object sender, System.EventArgs e)
	{
		SendTransiitonStartEvent();
	}

	#endregion
}
