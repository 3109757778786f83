/*
 * In Start, tells the system mode change adapter singleton to begin listening for mode changes.
 * The adapter is looked up on the first property read and kept in the field, so later reads skip
 * the singleton lookup.
 */
using UnityEngine;

namespace Connection.Behaviours {
    public class StartListeningForSystemModeChangeOnStartBehaviour : MonoBehaviour {
        private ISystemModeChangeAdapter _modeChangeAdapter;

        private ISystemModeChangeAdapter ModeChangeAdapter {
            get {
                if (_modeChangeAdapter == null) {
                    _modeChangeAdapter = SingletonBehaviour<ForceBandSystemModeChangeAdapterBehaviour>.Instance;
                }
                return _modeChangeAdapter;
            }
        }

        private void Start() {
            ModeChangeAdapter.StartSystemModeChangeListening();
        }
    }
}
