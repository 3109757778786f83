/*
 * Builds a BluetoothStateChangedActiveCondition from the shared Bluetooth detection adapter
 * singleton and the expected state chosen in the inspector.
 */
using Connection;
using ConditionsV2;
using UnityEngine;
using Connection.Behaviours;
using Attributes;
namespace Condition.Behaviours
{
	public class BluetoothStateChangedActiveConditionBehaviour : AbstractActiveConditionBehaviour
	{
	    [SerializeField] 
		[Require]
	    private BluetoothState _expectedState;
	    
	    private IBluetoothStateDetectionAdapter _bluetoothDetectionAdapter;

	    /// <summary>
	    /// Looks up the singleton on first read and reuses it for every condition this behaviour
	    /// creates.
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
	    
	    protected override IActiveCondition GetCondition()
		{
			return new BluetoothStateChangedActiveCondition (BluetoothDetectionAdapter, _expectedState);
		}
	}
}
