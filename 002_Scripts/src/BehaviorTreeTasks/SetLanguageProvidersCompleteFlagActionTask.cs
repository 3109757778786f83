/*
 * Action that sets the language provider's complete flag to the fixed _isCompleteUpdate value and
 * ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks/Audio Updating")]
    public class SetLanguageProvidersCompleteFlagActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AudioUpdater.ForceBandAudioLanguageProviderBehaviour> _languageProvider;

        public bool _isCompleteUpdate;
        protected override void OnExecute()
        {
            base.OnExecute();

            // The value comes from the task's own setting, not from blackboard audio info.
            _languageProvider.value.SetCompleteFlag(_isCompleteUpdate);

            EndAction(true);
        }
    }
}
