/*
 * Plays a sound on the band each time any of the linked monitors reports. It subscribes to the
 * Reported event of each monitor in Awake. On a report it asks the app mode adapter singleton to
 * play the configured sound file sector in the chosen playback mode, and it unsubscribes in
 * OnDestroy.
 */
using Connection.Behaviours;
using ModulePresentationV2;
using static Sytavan.ForceBandToy;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Settings {

    public class PlayForceBandSoundOnMonitorReportedBehaviour : MonoBehaviour {

        [SerializeField]
        [Attributes.Require]
        private AbstractMonitorBehaviour[] _monitors;
        [SerializeField]
        private AudioPlaybackMode _playbackMode;
        [SerializeField]
        private ushort _soundFileSector = 1422;

        /// <summary>
        /// Looked up again on every use rather than cached.
        /// </summary>
        private Connection.IAppModeAdapter AppModeAdapter {
            get {
                return SingletonBehaviour<ForceBandAppModeAdapterBehaviour>.Instance;
            }
        }


        private void Awake() {
            // Every array entry must be assigned, because a null slot throws here and stops the
            // later monitors from subscribing.
            for (int i = 0; i < _monitors.Length; ++i) {
                _monitors[i].Reported += Monitor_Reported;
            }
        }


        private void Monitor_Reported(object sender, EventArgs e) {
            Debug.Log("PlayForceBandSoundOnMonitorReportedBehaviour + Monitor reported");
            AppModeAdapter.PlayAudioFile(_soundFileSector, _playbackMode);
        }


        private void OnDestroy() {
            for (int i = 0; i < _monitors.Length; ++i) {
                // Skips empty entries so that one missing monitor does not stop the rest from
                // being unsubscribed.
                if (_monitors[i] != null) {
                    _monitors[i].Reported -= Monitor_Reported;
                }
            }
        }

    }
}
