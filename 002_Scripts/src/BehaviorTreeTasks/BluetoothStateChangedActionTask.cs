/*
 * Action task that waits until the Bluetooth state detection singleton reports a change to the
 * expected state, then succeeds.
 */
using ConditionsV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Connection.Behaviours;
using Connection;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks/Connection")]
    public class BluetoothStateChangedActionTask : ActionTask
    {
        public BluetoothState _expectedState;
        
        private IBluetoothStateDetectionAdapter _bluetoothDetectionAdapter;

        /// <summary>
        /// The adapter is resolved on first use and cached for the life of the task.
        /// </summary>
        private IBluetoothStateDetectionAdapter BluetoothDetectionAdapter
        {
            get
            {
                if (_bluetoothDetectionAdapter == null)
                {
                    _bluetoothDetectionAdapter = SingletonBehaviour<BluetoothStateDetectionAdapterBehaviour>.Instance;
                }
                return _bluetoothDetectionAdapter;
            }
        }

        protected override void OnExecute()
        {
            // Only changes raised after this point are seen. If the state already equals
            // _expectedState, the task keeps waiting for the next matching change.
            BluetoothDetectionAdapter.BluetoothStateChanged += BluetoothDetectionAdapter_BluetoothStateChanged;
            base.OnExecute();
        }

        private void BluetoothDetectionAdapter_BluetoothStateChanged(object sender, BluetoothStateChangedEventArgs e)
        {
            // Changes to any other state are ignored, and the task keeps running.
            if (e.NewState == _expectedState)
            {
                EndAction(true);
            }
        }

        protected override void OnStop()
        {
            // The handler is removed only when the adapter was resolved, which avoids a singleton
            // lookup during stop.
            if (_bluetoothDetectionAdapter != null)
            {
                _bluetoothDetectionAdapter.BluetoothStateChanged -= BluetoothDetectionAdapter_BluetoothStateChanged;
            }
            
            base.OnStop();
        }
    }
}
