/*
 * Stops playback on the VideoPlayerManagerBehaviour singleton when the required condition raises
 * Met; the handler is attached in Awake and removed in OnDestroy.
 */
using ConditionsV2;

using UnityEngine;

using Attributes;

namespace Video.Player {
    public class StopVideoPlaybackOnActiveConditionBehaviour : MonoBehaviour {
        [SerializeField]
        [Attributes.Require]
        AbstractActiveConditionBehaviour _activeCondition;
        IVideoPlaybackManager _videoPlaybackManagerInstance;

        /// <summary>
        /// Subscribing in Awake means that a Met raised before this object awakes is not seen.
        /// </summary>
        void Awake () {
            _activeCondition.Met += _activeCondition_Met;
        }

        void _activeCondition_Met (object sender, ConditionMetEventArgs e) {
            VideoPlaybackManager.Stop();
        }

        void OnDestroy () {
            if (_activeCondition != null) {
                _activeCondition.Met -= _activeCondition_Met;
            }
        }

        /// <summary>
        /// Looks up the singleton lazily on first use and caches it for later calls.
        /// </summary>
        IVideoPlaybackManager VideoPlaybackManager {
            get {
                if (_videoPlaybackManagerInstance == null) {
                    _videoPlaybackManagerInstance = SingletonBehaviour<VideoPlayerManagerBehaviour>.Instance;
                }
                return _videoPlaybackManagerInstance;
            }
        }
    }
}
