/*
 * Calls StopListening on the ForceBand streaming adapter singleton in Start. This is the
 * counterpart of StartStreamingOnRollCommandListeningBehaviour. The adapter is looked up on first
 * use and cached.
 */
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StopStreamingOnStartBehaviour : MonoBehaviour {
        private IStreamingAdapter _streamingAdapter;

        private IStreamingAdapter StreamingAdapter {
            get {
                if (_streamingAdapter == null) {
                    _streamingAdapter = SingletonBehaviour<ForceBandStreamingAdapterBehaviour>.Instance;
                }
                return _streamingAdapter;
            }
        }

        private void Start() {
            StreamingAdapter.StopListening();
        }
    }
}
