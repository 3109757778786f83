/*
 * Asks the connection adapter singleton to connect once, when this component starts.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;

namespace Connection.Behaviours
{
	public class ConnectOnStartBehaviour : MonoBehaviour
	{
	    private IConnectionAdapter ConnectionAdapter
	    {
	    	get
	    	{
				return SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
	    	}
	    }
	    
		void Start ()
		{
			ConnectionAdapter.Connect();
		}
	}
}
