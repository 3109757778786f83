/*
 * Change-language module view that exposes its language setter and its language analytics logger,
 * both assigned in the inspector. This lets a factory give each of them the shared audio language
 * provider when the module is shown.
 */
using Attributes;
using ModulePresentationV2;
using Scripts.AudioUpdater.Analytics;
using UnityEngine;

namespace AudioUpdater
{
    public class ChangeLanguageModuleBehaviour : AbstractModuleBehaviour<ChangeLanguageModuleBehaviour>
    {
        public SetAudioLanguageOnDropdownValueChangedBehaviour AudioLanguageSetter
        {
            get { return _audioLanguageSetter; }
        }

        [Require, SerializeField]
        private SetAudioLanguageOnDropdownValueChangedBehaviour _audioLanguageSetter;

        public LogAudioLanguageSettingOnReportedBehaviour AudioLanguageLogger
        {
            get { return _audioLanguageLogger; }
        }

        [Require, SerializeField]
        private LogAudioLanguageSettingOnReportedBehaviour _audioLanguageLogger;
    }
}
