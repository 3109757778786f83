/*
 * In Start, tells the system mode change adapter singleton to stop listening. The singleton is
 * fetched on every property access rather than cached.
 */
using UnityEngine;

namespace Connection.Behaviours {
    public class StopListeningForSystemModeChangeOnStartBehaviour : MonoBehaviour {
        private ISystemModeChangeAdapter ModeChangeAdapter {
            get {
                return SingletonBehaviour<ForceBandSystemModeChangeAdapterBehaviour>.Instance;
            }
        }

        private void Start() {
            ModeChangeAdapter.StopSystemModeChangeListening();
        }
    }
}
