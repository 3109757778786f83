/*
 * Action that sets the language provider's AudioLanguage from the Language of a blackboard
 * AudioInfoReceivedEventArgs, falling back to ENGLISH.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks/Audio Updating")]
    public class SetLanguageProviderToLastAttemptedLanguageActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AudioUpdater.ForceBandAudioLanguageProviderBehaviour> _languageProvider;
        public BBParameter<AudioInfoReceivedEventArgs> _audioInfo = null;

        protected override void OnExecute()
        {
            // Default used when no audio info is stored on the blackboard.
            AudioLanguage updateLang = AudioLanguage.ENGLISH;

            // isNull checks the parameter's current value, so the conversion below only runs on
            // real audio info.
            if (!_audioInfo.isNull)
            {
                updateLang = _audioInfo.value.Language.ToEnum<AudioLanguage>(AudioLanguage.ENGLISH, true);
            }

            _languageProvider.value.AudioLanguage = updateLang;

            base.OnExecute();
            EndAction(true);
        }
    }
}
