/*
 * Hands a fixed message to the reveal behaviour taken from the blackboard and succeeds at once.
 * The task does not wait for the text to finish showing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Effects;

namespace Assets.Scripts.BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class MissionTickerUpdateActionTask : ActionTask 
	{
		[RequiredField]
		public BBParameter<AurebeshTextRevealBehavour> _missionTicker;
		[RequiredField]
		public string _message;

		protected override void OnExecute ()
		{
			_missionTicker.value.SetText (_message);
			EndAction(true);
		}
	}
}
