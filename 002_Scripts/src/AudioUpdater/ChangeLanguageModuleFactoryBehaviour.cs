/*
 * When it shows a change-language module, this factory gives the view's language setter and its
 * analytics logger the same provider, so the language selected and the language logged come from
 * one source. SetAudioLanguageProvider replaces that provider for later shows.
 */
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace AudioUpdater
{
    public class ChangeLanguageModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<ChangeLanguageModuleBehaviour>
    {
        [Require, SerializeField]
        private ForceBandAudioLanguageProviderBehaviour _audioLanguageProvider;

        protected override void OnShow(ChangeLanguageModuleBehaviour viewInstance)
        {
            viewInstance.AudioLanguageSetter.AudioLanguageProvider = _audioLanguageProvider;
            viewInstance.AudioLanguageLogger.AudioLanguageProvider = _audioLanguageProvider;
        }

        public void SetAudioLanguageProvider(ForceBandAudioLanguageProviderBehaviour languageProvider)
        {
            _audioLanguageProvider = languageProvider;
        }
    }
}
