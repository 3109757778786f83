/*
 * Restarts a VideoPlayerManagerBehaviour's video after it stops. It listens to the manager's
 * OnPlayingStateChanged and ignores events until it has seen playback start once. After that, each
 * stop waits _loopDelaySeconds and then calls Play if nothing is playing; none of this happens in
 * the editor.
 */
using ModulePresentationV2;

using System.Collections;

using UnityEngine;

namespace Video.Player {
    public class LoopVideoPlayer : MonoBehaviour {

        [SerializeField]
        VideoPlayerManagerBehaviour _videoPlayerManager;

        bool _hasPlayed;

        [SerializeField]
        float _loopDelaySeconds = 2.0f;

        /// <summary>
        /// The setter unsubscribes from the old manager and subscribes to the new one. A manager
        /// present in Awake also gets the handler attached.
        /// </summary>
        public VideoPlayerManagerBehaviour VideoPlayer {
            set {
                if (_videoPlayerManager != null) {
                    _videoPlayerManager.OnPlayingStateChanged -= HandlePlayingStateChanged;
                }
                _videoPlayerManager = value;
                if (_videoPlayerManager != null) {
                    _videoPlayerManager.OnPlayingStateChanged += HandlePlayingStateChanged;
                }
            }
        }

        void Awake () {
            if (_videoPlayerManager != null) {
                _videoPlayerManager.OnPlayingStateChanged += HandlePlayingStateChanged;
            }
        }

        /// <summary>
        /// StopAllCoroutines also cancels a DelayedPlay that is still waiting.
        /// </summary>
        void OnDestroy () {
            if (_videoPlayerManager != null) {
                _videoPlayerManager.OnPlayingStateChanged -= HandlePlayingStateChanged;
            }
            StopAllCoroutines();
        }

        /// <summary>
        /// Events that arrive while the component is inactive are dropped, including the first
        /// start, so _hasPlayed stays false until a start is seen while active.
        /// </summary>
        void HandlePlayingStateChanged (object sender, PlayingStateChangedEvent evt) {
            if (!isActiveAndEnabled) {
                return;
            }

            if (!_hasPlayed) {
                if (evt.IsPlaying) {
                    _hasPlayed = true;
                }
                return;
            }

            if (!evt.IsPlaying && _videoPlayerManager != null && !Application.isEditor && enabled) {
                StartCoroutine(DelayedPlay());
            }
        }

        /// <summary>
        /// With the default of 2.0, a video that stops at time t plays again at about t plus 2
        /// seconds, unless something restarted it in the meantime.
        /// </summary>
        IEnumerator DelayedPlay () {
            yield return new WaitForSeconds(_loopDelaySeconds);
            if (_videoPlayerManager != null && !_videoPlayerManager.IsPlaying()) {
                _videoPlayerManager.Play();
            }
        }
    }
}
