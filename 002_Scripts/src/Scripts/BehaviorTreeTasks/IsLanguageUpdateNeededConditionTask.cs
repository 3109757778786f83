/*
 * Returns true when the last decimal digit of the audio revision is not zero. For example,
 * revision 21 gives true and revision 20 gives false.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace Scripts.BehaviorTreeTasks
{
	[Category ("Sytavan Conditions/Audio Updating")]
	public class IsLanguageUpdateNeededConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<AudioInfoReceivedEventArgs> _audioInfo;

		protected override bool OnCheck ()
		{
			bool updateNeeded = (_audioInfo.value.Revision % 10) > 0;
			return updateNeeded;
		}
	}
}
