/*
 * In Start, tells the play mode change adapter singleton to begin listening for play mode changes.
 * The adapter is fetched on the first property read and cached in the field for any later access.
 */
using UnityEngine;

namespace Connection.Behaviours {
    public class StartPlayModeListeningOnStartBehaviour : MonoBehaviour {
        private IPlayModeChangeAdapter _playModeChangeAdapter;

        private IPlayModeChangeAdapter PlayModeChangeAdapter {
            get {
                if(_playModeChangeAdapter == null) {
                    _playModeChangeAdapter = SingletonBehaviour<ForceBandPlayModeChangeAdapterBehaviour>.Instance;
                }
                return _playModeChangeAdapter;
            }
        }

        private void Start() {
            PlayModeChangeAdapter.StartPlayModeChangeListening();
        }
    }
}
