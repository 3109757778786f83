/*
 * Starts a transition when the serialized button is clicked. Once the transition finishes, it
 * reports through the serialized monitor, so listeners react after the animation.
 */
using UnityEngine;
using UnityEngine.UI;
using ModulePresentationV2;

public class TransitionOnButtonPressedAndReportBehaviour : AbstractTransitionStarterBehaviour
{

	#region public

	public override void OnTransitionFinished()
	{
		_reporter.OnReported(System.EventArgs.Empty);
	}

	#endregion

	#region non-public

	[SerializeField]
	private Button _button;

	[SerializeField]
	private AbstractMonitorBehaviour _reporter;

	private void Awake()
	{
		_button.onClick.AddListener(this.SendTransiitonStartEvent);
	}

	#endregion
}
