/*
 * Each time it shows an audio updater module, this factory gives the view the language provider's
 * current data and then starts the update. The data is set first so the starter has it.
 */
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace AudioUpdater
{
    public class AudioUpdaterModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<AudioUpdaterModuleBehaviour>
    {
        [Require, SerializeField]
        private ForceBandAudioLanguageProviderBehaviour _audioLanguageProvider;

        protected override void OnShow(AudioUpdaterModuleBehaviour viewInstance)
        {
            viewInstance.AudioData = _audioLanguageProvider.CurrentData;
            viewInstance.StartAudioUpdate();
        }

        public void SetAudioLanguageProvider(ForceBandAudioLanguageProviderBehaviour languageProvider)
        {
            _audioLanguageProvider = languageProvider;
        }
    }
}
