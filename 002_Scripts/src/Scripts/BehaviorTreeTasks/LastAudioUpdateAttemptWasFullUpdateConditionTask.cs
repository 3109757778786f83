/*
 * Returns the Complete flag of the audio info held on the blackboard.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace Scripts.BehaviorTreeTasks
{
	[Category ("Sytavan Conditions/Audio Updating")]
	public class LastAudioUpdateAttemptWasFullUpdateConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<AudioInfoReceivedEventArgs> _audioInfo;

		protected override bool OnCheck ()
		{
			return _audioInfo.value.Complete;
		}
	}
}
