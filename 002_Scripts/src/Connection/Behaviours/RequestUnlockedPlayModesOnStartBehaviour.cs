/*
 * Requests the currently unlocked play modes once, in Start, from the play mode change adapter
 * singleton, which is looked up on each read.
 */
using static Sytavan.ForceBandToy;
using UnityEngine;

namespace Connection.Behaviours {
    public class RequestUnlockedPlayModesOnStartBehaviour : MonoBehaviour {
        private IPlayModeChangeAdapter PlayModeChangeAdapter {
            get {
                return ForceBandPlayModeChangeAdapterBehaviour.Instance;
            }
        }

        private void Start() {
            PlayModeChangeAdapter.RequestCurrentUnlockedPlayModes();
        }
    }
}
