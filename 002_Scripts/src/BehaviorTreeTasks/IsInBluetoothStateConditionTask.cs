/*
 * Passes while the Bluetooth detection adapter reports the expected state. The adapter is read
 * through a property that fills its cache on first use.
 */
using Connection;
using Connection.Behaviours;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions/Connection")]
	public class IsInBluetoothStateConditionTask : ConditionTask
	{
		public BluetoothState                     _expectedState;
		private IBluetoothStateDetectionAdapter   _bluetoothDetectionAdapter;

		private IBluetoothStateDetectionAdapter BluetoothDetectionAdapter
		{
			get {
				// This is a plain reference test on the interface field. Once the field is filled,
				// the cached adapter is kept and the singleton is not looked up again.
				if (_bluetoothDetectionAdapter == null) {
					_bluetoothDetectionAdapter = SingletonBehaviour<BluetoothStateDetectionAdapterBehaviour>.Instance;
				}
				return _bluetoothDetectionAdapter;
			}
		}

		protected override bool OnCheck ()
		{
			return _expectedState == BluetoothDetectionAdapter.CurrentState;
		}
	}
}
