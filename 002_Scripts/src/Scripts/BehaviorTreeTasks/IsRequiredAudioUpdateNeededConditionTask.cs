/*
 * Reports a required audio update when the info is missing, older than revision 10, locked, or at
 * revision 10 but incomplete. It also reports one when the stored error code is 7.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace Scripts.BehaviorTreeTasks
{
	[Category ("Sytavan Conditions/Audio Updating")]
	public class IsRequiredAudioUpdateNeededConditionTask : ConditionTask
	{
		public BBParameter<AudioInfoReceivedEventArgs> _audioInfo;

		[RequiredField]
		public BBParameter<int> _audioInfoErrorCode;
 
		protected override bool OnCheck ()
		{
			// Fallthrough from last database.
			bool updateNeeded = (_audioInfo.value != null) && (_audioInfo.value.Revision < 10);

			// Locked audio
			updateNeeded = updateNeeded || ((_audioInfo.value != null) && (_audioInfo.value.Locked));

			// Pre required incomplete logic.
			updateNeeded = updateNeeded || 
				_audioInfoErrorCode.value == 7;

			// Needed for Japanese and Russian release.
			updateNeeded = updateNeeded || ((_audioInfo.value != null) && 
				(_audioInfo.value.Revision == 10 && 
					_audioInfo.value.Complete == false));
			// Missing info returns true. The null tests above only stop those checks from
			// throwing. For example, revision 11 that is complete, unlocked and has error 0 gives
			// false.
			return _audioInfo.value == null || updateNeeded;
		}
	}
}
