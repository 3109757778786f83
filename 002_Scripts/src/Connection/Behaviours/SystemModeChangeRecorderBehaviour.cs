/*
 * Records each distinct system mode reported by the system mode change adapter and draws them as
 * an on-screen list with Unity's immediate-mode GUI. Start attaches the handler before starting
 * listening, so a change raised during that start call is also received. OnDestroy removes the
 * handler. The list keeps modes in order of first appearance and never shrinks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Connection.Behaviours {
    public class SystemModeChangeRecorderBehaviour : MonoBehaviour {
        private ISystemModeChangeAdapter _modeChangeAdapter;
        private List<Sytavan.ForceBandToy.SystemMode> _recordedSystemModes = new List<Sytavan.ForceBandToy.SystemMode>();

        private ISystemModeChangeAdapter ModeChangeAdapter {
            get {
                if(_modeChangeAdapter == null) {
                    _modeChangeAdapter = SingletonBehaviour<ForceBandSystemModeChangeAdapterBehaviour>.Instance;
                }
                return _modeChangeAdapter;
            }
        }

        private void Start() {
            ModeChangeAdapter.SystemModeChanged += ModeChangeAdapter_SystemModeChanged;
            ModeChangeAdapter.StartSystemModeChangeListening();
        }

        private void ModeChangeAdapter_SystemModeChanged(object sender, SystemModeChangedEventArgs e) {
            // Contains keeps each mode at most once. For example, reports A, B, A leave the list
            // as A, B.
            if (!_recordedSystemModes.Contains(e.CurrentSystemMode)) {
                _recordedSystemModes.Add(e.CurrentSystemMode);
            }
        }

        private void OnGUI() {
            // Labels stack downward 20 pixels apart starting at y = 10, so the third recorded mode
            // is drawn at y = 50.
            float verticalPosition = 0f;
            float height = 20f;
            foreach(Sytavan.ForceBandToy.SystemMode mode in _recordedSystemModes) {
                GUI.Label(new Rect(10f, 10f + verticalPosition, 200f, height), mode.ToString());
                verticalPosition += height;
            }
        }

        private void OnDestroy() {
            if (_modeChangeAdapter != null) {
                _modeChangeAdapter.SystemModeChanged -= ModeChangeAdapter_SystemModeChanged;
            }
        }
    }
}
