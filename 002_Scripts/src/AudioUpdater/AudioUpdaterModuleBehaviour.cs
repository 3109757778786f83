/*
 * Module view that passes audio language data to its update starter and calls the starter's
 * StartAudioUpdateWithDelay to begin the update.
 */
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace AudioUpdater
{
    public class AudioUpdaterModuleBehaviour : AbstractModuleBehaviour
    {
        [Require, SerializeField]
        private StartAudioUpdaterWithProvidedLanguageBehaviour _updateStarter;

        public ForceBandAudioLanguageData AudioData
        {
            set
            {
                _updateStarter.AudioData = value;
            }
        }

        public void StartAudioUpdate()
        {
            _updateStarter.StartAudioUpdateWithDelay();
        }
    }
}
