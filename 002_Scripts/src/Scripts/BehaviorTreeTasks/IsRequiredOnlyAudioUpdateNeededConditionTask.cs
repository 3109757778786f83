using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace Scripts.BehaviorTreeTasks
{
	[Category ("Sytavan Conditions/Audio Updating")]
	public class IsRequiredOnlyAudioUpdateNeededConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<AudioInfoReceivedEventArgs> _audioInfo;

		protected override bool OnCheck ()
		{
			// When (_audioInfo.value.Revision % 10) == 1, abs files are saved in the required folder.
			bool updateNeeded = (_audioInfo.value.Revision % 10) == 1;
			return updateNeeded;
		}
	}
}
