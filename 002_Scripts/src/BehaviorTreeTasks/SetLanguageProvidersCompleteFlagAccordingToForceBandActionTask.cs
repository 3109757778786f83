/*
 * Action that copies Complete from a blackboard AudioInfoReceivedEventArgs into the language
 * provider's complete flag, then ends successfully immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks/Audio Updating")]
    public class SetLanguageProvidersCompleteFlagAccordingToForceBandActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AudioUpdater.ForceBandAudioLanguageProviderBehaviour> _languageProvider;
        public BBParameter<AudioInfoReceivedEventArgs> _audioInfo = null;

        protected override void OnExecute()
        {
            // With no audio info stored, the flag is set to false rather than left unchanged.
            bool complete = false;
            if (_audioInfo.value != null)
            {
                complete = _audioInfo.value.Complete;
            }

            _languageProvider.value.SetCompleteFlag(complete);

            base.OnExecute();
            EndAction(true);
        }
    }
}
