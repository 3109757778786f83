/*
 * Starts system mode change listening on the mode change adapter singleton each time the assigned
 * monitor raises Reported. The handler is attached in Awake, so it is in place before any report
 * raised during Start, and it is detached in OnDestroy. The adapter is resolved lazily, and a
 * report is ignored when no instance is returned.
 */
using Attributes;
using System;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours { 
    public class StartListeningForSystemModeChangeOnMonitorReportedBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private ModulePresentationV2.AbstractMonitorBehaviour _monitor;

        private ISystemModeChangeAdapter _modeChangeAdapter;

        private ISystemModeChangeAdapter ModeChangeAdapter {
            get {
                if (_modeChangeAdapter == null) {
                    _modeChangeAdapter = SingletonBehaviour<ForceBandSystemModeChangeAdapterBehaviour>.Instance;
                }
                return _modeChangeAdapter;
            }
        }

        private void Awake() {
            _monitor.Reported += _monitor_Reported;
        }

        private void _monitor_Reported(object sender, EventArgs eventArgs) {
            if (ModeChangeAdapter != null) {
                ModeChangeAdapter.StartSystemModeChangeListening();
            }
        }

        private void OnDestroy() {
            if (_monitor != null) {
                _monitor.Reported -= _monitor_Reported;
            }
        }
    }
}
