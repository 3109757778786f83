/*
 * Condition that returns the Complete flag of the blackboard audio info, so that info must be set
 * before the check runs.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Conditions/Audio Updating")]
    public class WasLastAttemptedUpdateWithCompleteAudioConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AudioInfoReceivedEventArgs> _audioInfo = null;

        protected override bool OnCheck()
        {
            return _audioInfo.value.Complete;
        }
    }
}
