/*
 * Supplies a passive condition that checks the Bluetooth state against an inspector-chosen
 * expected state, using the Bluetooth detection adapter singleton.
 */
using ConditionsV2;
using ModulePresentationV2;
using UnityEngine;

namespace Connection.Behaviours {
    public class IsInBluetoothStatePassiveConditionBehaviour : AbstractPassiveConditionBehaviour {
        [Attributes.Require, SerializeField]
        private BluetoothState _expectedState;

        private IBluetoothStateDetectionAdapter _bluetoothDetectionAdapter;
        /// <summary>
        /// Cached after the first non-null lookup of the singleton.
        /// </summary>
        private IBluetoothStateDetectionAdapter BluetoothDetectionAdapter {
            get {
                if(_bluetoothDetectionAdapter == null) {
                    _bluetoothDetectionAdapter = BluetoothStateDetectionAdapterBehaviour.Instance;
                }
                return _bluetoothDetectionAdapter;
            }
        }

        /// <summary>
        /// Each call returns a new condition around the cached adapter.
        /// </summary>
        protected override ICondition GetCondition() {
            return new IsInBluetoothStatePassiveCondition(BluetoothDetectionAdapter, _expectedState);
        }
    }
}
