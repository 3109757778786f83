/*
 * Supplies the active-condition base with a ConnectionAdapterConnectionStateChangedCondition. The
 * condition is built from the serialized required connection state and the connection adapter
 * singleton, which is fetched on first use and cached.
 */
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;

namespace AppFlow.Behaviours
{
	public class ConnectionAdapterConnectionStateChangedConditionBehaviour : AbstractActiveConditionBehaviour<AppFlow.Conditions.ConnectionAdapterConnectionStateChangedCondition>
	{
		IConnectionAdapter _connectionAdapter;

		[SerializeField]
		ConnectionState _requiredConnectionState;

		IConnectionAdapter ConnectionAdapter 
		{
			get 
			{
				if(_connectionAdapter == null)
				{
					_connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
				}
				return _connectionAdapter;
			}
		}

		/// <summary>
		/// Each call builds a new condition object.
		/// </summary>
		protected override IActiveCondition GetCondition ()
		{
			return new AppFlow.Conditions.ConnectionAdapterConnectionStateChangedCondition(_requiredConnectionState, ConnectionAdapter);
		}
	}
}
