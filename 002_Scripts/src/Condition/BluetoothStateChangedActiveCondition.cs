/*
 * Turns Bluetooth state changes into condition evaluations. The constructor subscribes to the
 * adapter's change event, each change whose new state equals the expected one calls Evaluate, and
 * CleanupConditions detaches the handler. The adapter must be non-null at construction, because
 * the subscription dereferences it.
 */
using ConditionsV2;
using Connection;
using UnityEngine;

#pragma warning disable 0067

namespace Condition
{
    public class BluetoothStateChangedActiveCondition : AbstractActiveCondition
    {
        private IBluetoothStateDetectionAdapter _bluetoothDetectionAdapter;
        private BluetoothState _expectedState;

        public BluetoothStateChangedActiveCondition(IBluetoothStateDetectionAdapter bluetoothDetectionAdapter, BluetoothState expectedState, int resolutionCode = 0) : base(resolutionCode)
        {
            _bluetoothDetectionAdapter = bluetoothDetectionAdapter;
            _bluetoothDetectionAdapter.BluetoothStateChanged += BluetoothDetectionAdapter_BluetoothStateChanged;
            _expectedState = expectedState;
        }

        private void BluetoothDetectionAdapter_BluetoothStateChanged(object sender, BluetoothStateChangedEventArgs e)
        {
            Debug.Log("BluetoothStateChangedActiveCondition + Bluetooth state changed, expected: " + _expectedState + ", actual: " + e.NewState);
            // Changes to any other state are logged but otherwise ignored, so only a change into
            // the expected state counts.
            if(e.NewState == _expectedState)
            {
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if(_bluetoothDetectionAdapter != null)
            {
                _bluetoothDetectionAdapter.BluetoothStateChanged -= BluetoothDetectionAdapter_BluetoothStateChanged;
            }
        }
    }
}
