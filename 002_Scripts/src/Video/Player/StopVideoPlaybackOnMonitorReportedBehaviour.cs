/*
 * Stops playback on the VideoPlayerManagerBehaviour singleton each time the required monitor
 * reports. The handler is attached in Start and removed in OnDestroy, and the singleton is fetched
 * on the first report and then cached.
 */
using ModulePresentationV2;

using UnityEngine;

namespace Video.Player {
    public class StopVideoPlaybackOnMonitorReportedBehaviour : MonoBehaviour {
        [SerializeField]
        [Attributes.Require]
        AbstractMonitorBehaviour _monitor;

        IVideoPlaybackManager _videoPlaybackManagerInstance;

        void Start () {
            _monitor.Reported += Monitor_Reported;
        }

        void Monitor_Reported (object sender, System.EventArgs e) {
            if (_videoPlaybackManagerInstance == null) {
                _videoPlaybackManagerInstance = SingletonBehaviour<VideoPlayerManagerBehaviour>.Instance;
            }
            _videoPlaybackManagerInstance.Stop();
        }

        void OnDestroy () {
            if (_monitor != null) {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
