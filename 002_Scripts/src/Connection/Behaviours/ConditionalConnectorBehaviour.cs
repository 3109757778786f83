/*
 * Owns a ConditionalConnector built in Awake from the connection adapter singleton and the
 * inspector's active conditions. Cleanup forwards to that connector and runs automatically on
 * destroy.
 */
using Attributes;
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;
using Utilities;

namespace Connection.Behaviours
{
	public class ConditionalConnectorBehaviour : MonoBehaviour, ICleanable
	{
		[SerializeField]
		[Require]
		private AbstractActiveConditionBehaviour[] _conditions;
		
		private IConnectionAdapter _connectionAdapter;
		private ICleanable _conditionalConnector;
		
		private IConnectionAdapter ConnectionAdapter
		{
			get 
			{
				if (_connectionAdapter == null) 
				{
					_connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
				}

				return _connectionAdapter;
			}
		}
				
		private void Awake ()
		{
			// Built in Awake so the connector exists before any other script's Start can rely on
			// it.
			_conditionalConnector = new ConditionalConnector(ConnectionAdapter, _conditions);
		}
		
		private void OnDestroy ()
		{
			if (_conditionalConnector != null) 
			{
				Cleanup();
			}
		}

		/// <summary>
		/// Assumes Awake has already created the connector.
		/// </summary>
		public void Cleanup ()
		{
			_conditionalConnector.Cleanup();
		}
	}
}
