/*
 * Builds a BluetoothStateReceivedActiveCondition from the detection adapter singleton and the
 * inspector-chosen expected state. The singleton is looked up on every read.
 */
using Connection;
using ConditionsV2;
using UnityEngine;
using Connection.Behaviours;

namespace Connection.Behaviours
{
	public class BluetoothStateReceivedActiveConditionBehaviour : AbstractActiveConditionBehaviour
	{
	    [SerializeField]
	    private BluetoothState _expectedState;
	    
	    private IBluetoothStateDetectionAdapter BluetoothStateAdapter
	    {
	    	get
	    	{				
				return SingletonBehaviour<BluetoothStateDetectionAdapterBehaviour>.Instance;
	    	}
	    }
	    
	    protected override IActiveCondition GetCondition()
		{
			return new BluetoothStateReceivedActiveCondition (BluetoothStateAdapter, _expectedState);
		}
	}
}
