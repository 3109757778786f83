/*
 * Passes when the audio info reports the language "Japanese" with a revision below 12. Missing
 * info gives false.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace Scripts.BehaviorTreeTasks
{
	[Category ("Sytavan Conditions/Audio Updating")]
	public class IsJapaneseVoiceOverFixNeededConditionTask : ConditionTask
	{
		public BBParameter<AudioInfoReceivedEventArgs> _audioInfo;

		protected override bool OnCheck ()
		{
			bool japaneseFixNeeded = false;

			if (_audioInfo.value != null) {
				bool language = _audioInfo.value.Language == "Japanese";
				// For example, revision 11 passes and revision 12 fails. The language test is an
				// exact, case-sensitive string comparison.
				bool revision = _audioInfo.value.Revision < 12;

				// We should only need to patch JP version 11 and below.
				japaneseFixNeeded = (language && revision);
			}

			return japaneseFixNeeded;
		}
	}
}
