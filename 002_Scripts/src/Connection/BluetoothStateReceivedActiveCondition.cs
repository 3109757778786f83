/*
 * Calls Evaluate whenever the Bluetooth adapter reports a state equal to the expected one, and
 * detaches from it in CleanupConditions.
 */
using ConditionsV2;
using UnityEngine;

namespace Connection
{
    public class BluetoothStateReceivedActiveCondition : AbstractActiveCondition
    {
        private IBluetoothStateDetectionAdapter _bluetoothStateAdapter;
        private BluetoothState _expectedState;

        public BluetoothStateReceivedActiveCondition(IBluetoothStateDetectionAdapter bluetoothStateAdapter, BluetoothState expectedState, int resolutionCode = 0) : base(resolutionCode)
        {
            _bluetoothStateAdapter = bluetoothStateAdapter;
            _expectedState = expectedState;
            // The adapter must be non-null here, because the subscription dereferences it.
            _bluetoothStateAdapter.BluetoothStateReceived += BluetoothStateAdapter_BluetoothStateReceived;
        }

        /// <summary>
        /// This fires on every matching report rather than only on changes, so each repeated read
        /// of the same state evaluates again.
        /// </summary>
        private void BluetoothStateAdapter_BluetoothStateReceived(object sender, BluetoothStateChangedEventArgs e)
        {
            if(e.NewState == _expectedState)
            {
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if(_bluetoothStateAdapter != null)
            {
                _bluetoothStateAdapter.BluetoothStateReceived -= BluetoothStateAdapter_BluetoothStateReceived;
            }
        }
    }
}
