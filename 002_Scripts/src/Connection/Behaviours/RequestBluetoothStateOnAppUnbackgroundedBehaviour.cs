/*
 * Requests the current Bluetooth state from the detection adapter singleton whenever Unity reports
 * that the app has left pause.
 */
using UnityEngine;

namespace Connection.Behaviours {
    public class RequestBluetoothStateOnAppUnbackgroundedBehaviour : MonoBehaviour {
        private IBluetoothStateDetectionAdapter BluetoothStateAdapter { get { return BluetoothStateDetectionAdapterBehaviour.Instance; } }

        private void OnApplicationPause(bool pauseStatus) {
            if(pauseStatus == false) {
                BluetoothStateAdapter.RequestBluetoothState();
            }
        }
    }
}
