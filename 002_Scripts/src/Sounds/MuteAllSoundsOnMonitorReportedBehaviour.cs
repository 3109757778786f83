/*
 * When the monitor reports, passes 0 to the music, sound-effect and voice-over volume setters of
 * the sound settings provider; nothing here restores the earlier levels. It subscribes in Awake,
 * so reports before then are missed.
 */
using Attributes;
using UnityEngine;
using ModulePresentationV2;
using Scripts.Settings.Persistence;

namespace Sounds
{
    public class MuteAllSoundsOnMonitorReportedBehaviour : MonoBehaviour
    {
        #region Serialized Members
        [SerializeField, Require]
        private AbstractMonitorBehaviour _monitor;
        
        [SerializeField, Require]
        private SoundSettingsDependencyBehaviour _soundSettingsDependencyProvider; 

        #endregion // Serialized Members
        
        void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        private void Monitor_Reported(object sender, System.EventArgs e)
        {
            Debug.Log("MuteAllSoundsOnMonitorReportedBehaviour + Monitor reported, setting all app volume to 0f");

            _soundSettingsDependencyProvider.SetMusicVolume(0.0f);
            _soundSettingsDependencyProvider.SetSoundFxVolume(0.0f);
            _soundSettingsDependencyProvider.SetVoiceOverVolume(0.0f);
        }

        /// <summary>
        /// Unsubscribes only if the monitor still exists, since it may already be destroyed during
        /// teardown.
        /// </summary>
        void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
