/*
 * Starts the firmware check on the assigned checker once the connection is up. The check runs
 * immediately in Start if already connected, otherwise on each later Connected state change.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;

namespace Connection.Behaviours
{
	public class CheckForcebandFirmwareOnConnectedBehaviour : MonoBehaviour
	{
		[SerializeField]
		private CheckForceBandFirmwareBehaviour _checkFirmwareBehaviour;
		
		private IConnectionAdapter _connectionAdapter;
		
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
		
		void Start () 
		{
			if (ConnectionAdapter.ConnectionState == ConnectionState.Connected) 
			{
				_checkFirmwareBehaviour.CheckFirmware();
			} 
			else 
			{
				// Subscribes only when not yet connected. From then on, every reconnect triggers
				// another firmware check.
				ConnectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
			}
		}

		void OnDestroy ()
		{
			// Uses the field, which Start always fills, so no singleton lookup happens during
			// destruction.
			if (_connectionAdapter != null) 
			{
				_connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
			}
		}

		private void ConnectionAdapter_ConnectionStateChanged (object sender, ConnectionEventArgs e)
		{
			if (e.ConnectionState == ConnectionState.Connected) 
			{			
				_checkFirmwareBehaviour.CheckFirmware();
			}
		}
	}
}
