/*
 * Reconnects the force band once a firmware update finishes. Start subscribes to the firmware
 * updater singleton's FirmwareUpdateComplete event, and the handler calls Connect on the
 * connection adapter singleton. Both singletons are fetched on first use and then cached.
 */
using Firmware;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using System;
using UnityEngine;

namespace AppFlow.Behaviours
{
	public class ConnectForceBandOnFirmwareUpdateCompleteBehaviour : MonoBehaviour
	{
		IFirmwareUpdater _firmwareUpdater;
		IConnectionAdapter _connectionAdapter;

		IFirmwareUpdater FirmwareUpdater
		{
			get
			{
				if(_firmwareUpdater == null)
				{
					_firmwareUpdater = Connection.Behaviours.ForceBandFirmwareUpdaterBehaviour.Instance;
				}
				return _firmwareUpdater;
			}
		}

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

		void Start()
		{
			FirmwareUpdater.FirmwareUpdateComplete += FirmwareUpdater_FirmwareUpdateComplete;
		}

		void OnDestroy()
		{
			// Checks the field rather than the property, so OnDestroy never fetches the updater if
			// Start never ran.
			if(_firmwareUpdater != null)
			{
				_firmwareUpdater.FirmwareUpdateComplete -= FirmwareUpdater_FirmwareUpdateComplete;
			}
		}

		void FirmwareUpdater_FirmwareUpdateComplete (object sender, EventArgs e)
		{
			Debug.Log("ConnectForceBandOnFirmwareUpdateCompleteBehaviour + Firmware update complete, reconnecting force band");
			ConnectionAdapter.Connect();
		}
	}
}
