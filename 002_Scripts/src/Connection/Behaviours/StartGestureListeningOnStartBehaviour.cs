/*
 * Starts gesture listening on the ForceBand gesture adapter singleton in Start. The adapter is
 * fetched on the first property read and cached in the field, so later reads skip the singleton
 * lookup.
 */
using UnityEngine;

namespace Connection.Behaviours {
    public class StartGestureListeningOnStartBehaviour : MonoBehaviour {
        private Scripts.Connection.IGestureAdapter _gestureAdapter;

        private Scripts.Connection.IGestureAdapter GestureAdapter {
            get {
                if (_gestureAdapter == null) {
                    _gestureAdapter = SingletonBehaviour<ForceBandGestureAdapterBehaviour>.Instance;
                }
                return _gestureAdapter;
            }
        }

        private void Start() {
            GestureAdapter.StartListening();
        }
    }
}
