/*
 * Wraps a robot detection adapter and re-raises its RobotFound events with this behaviour as
 * sender. Awake builds the adapter and subscribes to it. Start begins scanning when
 * _startScanningOnStart is set, and OnDestroy detaches the handler.
 */
using UnityEngine;

namespace Connection.Behaviours {
    public class RobotDetectionAdapterBehaviour : MonoBehaviour, IRobotDetectionAdapter {
        private IRobotDetectionAdapter _detectionAdapter;
        private IRobotDetectionAdapter DetectionAdapter {
            get {
                if(_detectionAdapter == null ){
                    _detectionAdapter = new RobotDetectionAdapter();
                }
                return _detectionAdapter;
            }
        }

        /// <summary>
        /// Static, so it applies to every instance. It blocks StartScanning only; StopScanning
        /// still reaches the adapter.
        /// </summary>
        public static bool _debugDisableDetection = false;

        [SerializeField]
        private bool _startScanningOnStart = true;

        public event System.EventHandler<System.EventArgs> RobotFound;

        private void Awake() {
            DetectionAdapter.RobotFound += DetectionAdapter_RobotFound;
        }

        private void Start() {
            if(_startScanningOnStart) {
                StartScanning();
            }
        }

        /// <summary>
        /// Forwards the received args unchanged.
        /// </summary>
        private void DetectionAdapter_RobotFound(object sender, System.EventArgs e) {
            if(RobotFound != null) {
                RobotFound(this, e);
            }
        }

        public void StartScanning() {
            if(!_debugDisableDetection) {
                DetectionAdapter.StartScanning();
            }
        }

        public void StopScanning() {
            DetectionAdapter.StopScanning();
        }

        private void OnDestroy() {
            // The field check avoids building an adapter just to detach from it.
            if(_detectionAdapter != null) {
                _detectionAdapter.RobotFound -= DetectionAdapter_RobotFound;
            }
        }
    }
}
