/*
 * Exposes one lazily built firmware updater for the Force Band toy as a scene singleton and
 * re-raises its progress, completion and failure events with this behaviour as sender. The updater
 * is created on first use of CachedFirmwareFilepath or StartFirmwareUpdate, taking the toy from
 * the shared connection adapter, and its events are subscribed at that moment. OnDestroy removes
 * those handlers only if the updater was ever built.
 */
using System;
using Connection.Behaviours;
using Firmware;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Sytavan;

namespace Connection.Behaviours
{
	public class ForceBandFirmwareUpdaterBehaviour : SingletonBehaviour<ForceBandFirmwareUpdaterBehaviour>, IFirmwareUpdater
	{
		private IFirmwareUpdater _firmwareUpdater;
		private IConnectionAdapter _connectionAdapter;

		public event EventHandler<FirmwareUpdateProgressChangedEventArgs> FirmwareUpdateProgressChanged;
		public event EventHandler<EventArgs> FirmwareUpdateComplete;
		public event EventHandler<EventArgs> FirmwareUpdateFailed;

		/// <summary>
		/// Reading or writing this builds the updater if it does not exist yet, so a path set
		/// before StartFirmwareUpdate goes to the same instance that later runs the update.
		/// </summary>
		public string CachedFirmwareFilepath
		{
			get { return FirmwareUpdater.CachedFirmwareFilepath; }
			set { FirmwareUpdater.CachedFirmwareFilepath = value; }
		}

		IFirmwareUpdater FirmwareUpdater
		{
			get
			{
				if (_firmwareUpdater == null)
				{
					// AbstractConnectionAdapterBehaviour.Instance has to be available here,
					// because ForceBandToy is read from it once, when the updater is built.
					_firmwareUpdater = new FirmwareUpdater(ConnectionAdapter.ForceBandToy);
					_firmwareUpdater.FirmwareUpdateProgressChanged += FirmwareUpdater_FirmwareUpdateProgressChanged;
					_firmwareUpdater.FirmwareUpdateComplete += FirmwareUpdater_FirmwareUpdateComplete;
					_firmwareUpdater.FirmwareUpdateFailed += FirmwareUpdater_FirmwareUpdateFailed;
				}
				return _firmwareUpdater;
			}
		}

		IConnectionAdapter ConnectionAdapter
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

		public override void OnDestroy()
		{
			base.OnDestroy();
			if (_firmwareUpdater != null)
			{
				_firmwareUpdater.FirmwareUpdateProgressChanged -= FirmwareUpdater_FirmwareUpdateProgressChanged;
				_firmwareUpdater.FirmwareUpdateComplete -= FirmwareUpdater_FirmwareUpdateComplete;
				_firmwareUpdater.FirmwareUpdateFailed -= FirmwareUpdater_FirmwareUpdateFailed;
			}
		}

		public void StartFirmwareUpdate()
		{
			FirmwareUpdater.StartFirmwareUpdate();
		}

		void FirmwareUpdater_FirmwareUpdateProgressChanged(object sender, FirmwareUpdateProgressChangedEventArgs e)
		{
			if (FirmwareUpdateProgressChanged != null)
			{
				FirmwareUpdateProgressChanged(this, e);
			}
		}

		void SendFirmwareUpdateComplete()
		{
			if (FirmwareUpdateComplete != null)
			{
				FirmwareUpdateComplete(this, EventArgs.Empty);
			}
		}

		void FirmwareUpdater_FirmwareUpdateFailed(object sender, EventArgs e)
		{
			if (FirmwareUpdateFailed != null)
			{
				FirmwareUpdateFailed(this, e);
			}
		}

		void FirmwareUpdater_FirmwareUpdateComplete(object sender, EventArgs e)
		{
			SendFirmwareUpdateComplete();
		}
	}
}
