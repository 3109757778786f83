/*
 * Sets the music, sound effects and voice-over volumes together when the application pauses or
 * resumes. It uses one inspector value for each direction, both limited to 0–1. The backgrounded
 * value defaults to 0 because the field is not initialised, and the resumed value defaults to 1.
 */
using Attributes;
using UnityEngine;
using Scripts.Settings.Persistence;

namespace AudioUpdater
{
    public class BackgroundVolumeControllerBehaviour : MonoBehaviour
    {
        [Require, SerializeField]
        private SoundSettingsDependencyBehaviour _soundSettingsDependencyProvider;

        [Range(0f, 1f), SerializeField]
        private float _volumeToSetOnBackgrounded;

        [Range(0f, 1f), SerializeField]
        private float _volumeToSetOnUnbackgrounded = 1f;

        private void OnApplicationPause(bool pauseStatus)
        {
            // Unity passes true when the app goes to the background and false when it returns. The
            // resume path writes the fixed value and does not restore the volumes that were set
            // before.
            if (pauseStatus)
            {
                Debug.Log("BackgroundVolumeControllerBehaviour + Backgrounded, setting all sound volume to: " + _volumeToSetOnBackgrounded);
                _soundSettingsDependencyProvider.SetMusicVolume(_volumeToSetOnBackgrounded);
                _soundSettingsDependencyProvider.SetSoundFxVolume(_volumeToSetOnBackgrounded);
                _soundSettingsDependencyProvider.SetVoiceOverVolume(_volumeToSetOnBackgrounded);
            }
            else
            {
                Debug.Log("BackgroundVolumeControllerBehaviour + Unbackgrounded, setting all sound volume to: " + _volumeToSetOnUnbackgrounded);
                _soundSettingsDependencyProvider.SetMusicVolume(_volumeToSetOnUnbackgrounded);
                _soundSettingsDependencyProvider.SetSoundFxVolume(_volumeToSetOnUnbackgrounded);
                _soundSettingsDependencyProvider.SetVoiceOverVolume(_volumeToSetOnUnbackgrounded);
            }
        }
    }
}
