/*
 * A passive condition that holds while the Bluetooth detection adapter's current state equals the
 * expected state. It subscribes to nothing, since IsMet reads the adapter's state fresh on each
 * query, so cleanup has nothing to release.
 */
using ConditionsV2;

namespace Connection
{
    public class IsInBluetoothStatePassiveCondition : AbstractCondition
    {
        private IBluetoothStateDetectionAdapter _bluetoothDetectionAdapter;
        private BluetoothState _expectedState;

        public IsInBluetoothStatePassiveCondition(IBluetoothStateDetectionAdapter bluetoothDetectionAdapter, BluetoothState expectedState)
        {
            _bluetoothDetectionAdapter = bluetoothDetectionAdapter;
            _expectedState = expectedState;
        }

        public override bool IsMet
        {
            get { return _bluetoothDetectionAdapter.CurrentState == _expectedState; }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
