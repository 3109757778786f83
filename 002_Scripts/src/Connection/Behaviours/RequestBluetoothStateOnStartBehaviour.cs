/*
 * Requests the Bluetooth state once, in Start, from the detection adapter singleton.
 */
using UnityEngine;

namespace Connection.Behaviours {
    public class RequestBluetoothStateOnStartBehaviour : MonoBehaviour {
        private IBluetoothStateDetectionAdapter _bluetoothDetectionAdapter;
        /// <summary>
        /// Cached after the first non-null lookup; the only read happens in Start.
        /// </summary>
        private IBluetoothStateDetectionAdapter BluetoothDetectionAdapter {
            get {
                if(_bluetoothDetectionAdapter == null) {
                    _bluetoothDetectionAdapter = BluetoothStateDetectionAdapterBehaviour.Instance;
                }
                return _bluetoothDetectionAdapter;
            }
        }

        private void Start() {
            BluetoothDetectionAdapter.RequestBluetoothState();
        }
    }
}
