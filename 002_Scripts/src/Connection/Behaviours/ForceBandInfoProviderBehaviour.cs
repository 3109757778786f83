/*
 * A plain component, not a singleton, that builds a Force Band info provider from the shared
 * connection adapter, forwards firmware version requests to it and re-raises
 * FirmwareVersionReceived with itself as sender. Awake creates the provider and subscribes to it,
 * and OnDestroy unsubscribes and calls Cleanup only if the provider exists.
 */
using System;
using Connection.Behaviours;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;

namespace Connection.Behaviours
{
	public class ForceBandInfoProviderBehaviour : MonoBehaviour, IForceBandInfoProvider
	{
		private IConnectionAdapter _connectionAdapter;
		private IForceBandInfoProvider _infoProvider;
		
		public event EventHandler<FirmwareVersionReceivedEventArgs> FirmwareVersionReceived;

		private IConnectionAdapter ConnectionAdapter
		{
			get
			{
				if (_connectionAdapter == null)
				{
					_connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
				}
				return _connectionAdapter;
			}
		}

		private IForceBandInfoProvider InfoProvider
		{
			get
			{
				if (_infoProvider == null)
				{
					_infoProvider = new ForceBandInfoProvider(ConnectionAdapter);
				}
				return _infoProvider;
			}
		}

		private void Awake()
		{
			InfoProvider.FirmwareVersionReceived += InfoProvider_FirmwareVersionReceived;
		}

		private void InfoProvider_FirmwareVersionReceived(object sender, FirmwareVersionReceivedEventArgs e)
		{
			if (FirmwareVersionReceived != null)
			{
				FirmwareVersionReceived(this, e);
			}
		}

		public void RequestFirmwareVersion()
		{
			InfoProvider.RequestFirmwareVersion();
		}

		private void OnDestroy()
		{
			if(_infoProvider != null)
			{
				_infoProvider.FirmwareVersionReceived -= InfoProvider_FirmwareVersionReceived;
				Cleanup();
			}
		}

		/// <summary>
		/// Reaching the property here builds a provider if none exists, so calling Cleanup on a
		/// fresh instance creates one just to clean it.
		/// </summary>
		public void Cleanup()
		{
			InfoProvider.Cleanup();
		}
	}
}
