/*
 * Tells the connection adapter singleton to stop scanning when this object is destroyed. The
 * adapter is reached through the lazy property, so the first lookup can happen here during
 * teardown. A missing instance skips the call.
 */
using UnityEngine;

namespace Connection.Behaviours {
    public class StopScanningOnDestroyBehaviour : MonoBehaviour  {
        private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        private Scripts.Connection.IConnectionAdapter ConnectionAdapter {
            get {
                if (_connectionAdapter == null) {
                    _connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        private void OnDestroy() {
            if (ConnectionAdapter != null) {
                ConnectionAdapter.StopScanning();
            }
        }
    }
}
