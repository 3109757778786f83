/*
 * Condition that is true only when blackboard audio info exists and its Locked flag is set;
 * missing info counts as false.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Conditions")]
    public class ShouldResumeAudioUpdateConditionTask : ConditionTask
    {
        public BBParameter<AudioInfoReceivedEventArgs> _audioInfo = null;

        protected override bool OnCheck()
        {
            bool result = _audioInfo.value != null && _audioInfo.value.Locked;

            return result;
        }
    }
}
