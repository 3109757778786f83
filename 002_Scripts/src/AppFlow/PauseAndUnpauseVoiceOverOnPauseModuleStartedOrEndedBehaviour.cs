/*
 * Pauses the localized voice-over player while a pause module runs and resumes it when that module
 * ends, driven by the pause module factory's Started and Ended events. The audio player is
 * optional, and each handler skips it when it is unassigned.
 */
using System;
using ModulePresentationV2;
using Scripts.SoundEffects;
using UnityEngine;


namespace AppFlow
{
    public class PauseAndUnpauseVoiceOverOnPauseModuleStartedOrEndedBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        private ModuleFactoryBehaviour _pauseModuleFactory;

        [SerializeField]
        private LocalizedAudioPlayerBehaviour _localizedAudioPlayer;

        private void Start()
        {
            // Because subscription happens in Start, a Started event raised during another
            // component's Awake is not seen.
            _pauseModuleFactory.Started += _pauseModuleFactory_Started;
            _pauseModuleFactory.Ended += _pauseModuleFactory_Ended;
        }

        private void OnDestroy()
        {
            if(null != _pauseModuleFactory)
            {
                _pauseModuleFactory.Started -= _pauseModuleFactory_Started;
                _pauseModuleFactory.Ended -= _pauseModuleFactory_Ended;
            }
        }

        private void _pauseModuleFactory_Started(object sender, EventArgs e)
        {
            if (null != _localizedAudioPlayer)
            {
                _localizedAudioPlayer.Pause();
            }
        }

        /// <summary>
        /// Unpauses whatever the ended-event arguments contain.
        /// </summary>
        private void _pauseModuleFactory_Ended(object sender, ModuleFactoryEndedEventArgs e)
        {
            if (null != _localizedAudioPlayer)
            {
                _localizedAudioPlayer.UnPause();
            }
        }

    }
}
