/*
 * Drives a firmware update for one toy over the native bridge, and reads a toy's firmware version.
 * If the toy is still in the ToyBox, FirmwareUpdater first puts it away and waits for ToyPutAway.
 * It then sends an 'f' firmwareupdate sistr with the cached file path and the toy name captured at
 * construction. Incoming 'f' sistrs become FirmwareMessages, whose progress and status are raised
 * as the public events. After a failure it asks for the Bluetooth state and resends the same
 * request once a getbthstate reply reports on. ForceBandFirmwareVersionProvider sends a version
 * query to its toy and raises one event with the reply.
 */
using System;
using System.Collections.Generic;
using Sytavan;
using Sytavan.Bridge;
using Sytavan.Debug;

namespace Firmware
{
	#region Interfaces

	/// <summary>
	/// Sends a firmware file to a toy and reports progress, then completion or failure.
	/// </summary>
	public interface IFirmwareUpdater
	{
		/// <summary>
		/// Must be set before StartFirmwareUpdate. It is read again after the toy is put away and
		/// on every retry, so changing it between those points changes what is sent.
		/// </summary>
		string CachedFirmwareFilepath { get; set; }

		void StartFirmwareUpdate();

		event EventHandler<EventArgs> FirmwareUpdateComplete;
		event EventHandler<EventArgs> FirmwareUpdateFailed;
		event EventHandler<FirmwareUpdateProgressChangedEventArgs> FirmwareUpdateProgressChanged;
	}

	/// <summary>
	/// Reads the firmware version of a toy.
	/// </summary>
	public interface IToyFirmwareVersionProvider
	{
		event EventHandler<ToyFirmwareVersionReceivedEventArgs> ToyFirmwareReceived;

		void RequestToyFirmware(IToy toy);
	}

	public class FirmwareUpdater : IFirmwareUpdater
	{
		#region Properties
		
		private readonly IToy _toy;
		/// <summary>
		/// Captured in the constructor so the name is still available after the toy has been put
		/// away.
		/// </summary>
		private string _toyName;
		/// <summary>
		/// Set after a failed update so that the next getbthstate reply with state "on" starts one
		/// retry; cleared once that retry has been sent.
		/// </summary>
		private bool _updateFailed;

		public string CachedFirmwareFilepath { get; set; }

		#endregion
		#region Class Lifecycle
		
		// Constructor
		public FirmwareUpdater(IToy toy)
		{
			_toy = toy;
			_toyName = _toy.Name;
		}
		
		#endregion
		#region Implementation

		/// <summary>
		/// While subscribed, every bridge sistr arrives here. 'f' types always go to the firmware
		/// message path, while getbthstate replies matter only after a failure.
		/// </summary>
		private void NativeBridge_BridgeReceivedSistr(object sender, ReceivedSistrEventArgs e)
		{
			if (e.Sistr.Type == 'f')
			{
				var firmwareMessage = FirmwareMessageFactory.MakeFirmwareMessage(e.Sistr);
				HandleFirmwareMessage(firmwareMessage);
			}
			else if (e.Sistr.Name == "getbthstate" && _updateFailed)
			{
				// A state other than "on" leaves _updateFailed set, so a later getbthstate reply
				// can still start the retry.
				string state = e.Sistr.DataDictionary["state"];

				if (state == "on")
				{
					RequestFirmwareUpdate(_toyName, CachedFirmwareFilepath);
					_updateFailed = false;
				}
			}
		}
		
		private void HandleFirmwareMessage(FirmwareMessage firmwareMessage)
		{
			switch (firmwareMessage.Type)
			{
				case FirmwareMessage.FirmwareMessageType.FirmwareProgress:
					string progress = firmwareMessage.Data["progress"];
					// The progress value is parsed as a whole number, e.g. "42" raises progress
					// 42.
					SendProgressChanged(Int32.Parse(progress));
					break;
				
				// FirmwareState messages are recognised but raise no event.
				case FirmwareMessage.FirmwareMessageType.FirmwareState: break;
				
				case FirmwareMessage.FirmwareMessageType.FirmwareStatus:
					string status = firmwareMessage.Data["status"];
					
					// Status values other than complete and fail are ignored, and the bridge
					// handler stays subscribed.
					if (status == "complete")
					{
						SendUpdateComplete();
					}
					else if (status == "fail")
					{
						SendFirmwareUpdateFailed();
					}
					break;

				default: break;
			}
		}

		private void SendProgressChanged(int newProgress)
		{
			if (FirmwareUpdateProgressChanged != null)
			{
				FirmwareUpdateProgressChanged(this, new FirmwareUpdateProgressChangedEventArgs() { newProgress = newProgress });
			}
		}
		
		private void SendUpdateComplete()
		{
			// Unsubscribing before raising the event means no further bridge sistrs reach this
			// updater once it has completed.
			NativeBridge.ReceivedSistr -= NativeBridge_BridgeReceivedSistr;
			
			if (FirmwareUpdateComplete != null)
			{
				FirmwareUpdateComplete(this, EventArgs.Empty);
			}
		}
		
		private void SendFirmwareUpdateFailed()
		{
			// Removed here and re-added below, so a failure leaves exactly one subscription, which
			// now waits for the Bluetooth state reply.
			NativeBridge.ReceivedSistr -= NativeBridge_BridgeReceivedSistr;
			
			if (FirmwareUpdateFailed != null)
			{
				FirmwareUpdateFailed(this, EventArgs.Empty);
			}

            // The reply to this request arrives as a getbthstate sistr, which
            // NativeBridge_BridgeReceivedSistr uses to decide on the retry.
            NativeBridge.ReadBluetoothState();
            NativeBridge.ReceivedSistr += NativeBridge_BridgeReceivedSistr;
            _updateFailed = true;
		}

		public void StartFirmwareUpdate()
		{
			// The membership check uses _toy as Toy, so an IToy that is not a Toy is looked up as
			// null.
			if (_toy == null || !ToyBox.Instance.Toys.Contains(_toy as Toy))
			{
				// With no toy object, or one already put away, the cached name is used directly.
				RequestFirmwareUpdate(_toyName, CachedFirmwareFilepath);
			}
			else
			{
				// Put the toy away so we can get its name!
				ToyBox.Instance.ToyPutAway -= ToyBox_ToyPutAway;
				// Removing before adding keeps a single subscription if StartFirmwareUpdate is
				// called again before the toy is put away.
				ToyBox.Instance.ToyPutAway += ToyBox_ToyPutAway;
				ToyBox.Instance.PutAway(_toy);
			}
		}
		
		private void RequestFirmwareUpdate(string toyName, string filepath)
		{
			// Remove-then-add keeps exactly one handler, whether this is the first request or a
			// retry after a failure.
			NativeBridge.ReceivedSistr -= NativeBridge_BridgeReceivedSistr;
			NativeBridge.ReceivedSistr += NativeBridge_BridgeReceivedSistr;
			
			var keyValuePairs = new Dictionary<string, string>();
			keyValuePairs["filepath"] = filepath;
			keyValuePairs["robotname"] = toyName;
			// The native side reports back through 'f' sistrs, which are handled in
			// NativeBridge_BridgeReceivedSistr.
			var sendFirmwareUpdateSistr = SistrFactory.MakeSistr('f', "firmwareupdate", keyValuePairs);
			
			NativeBridge.SendSistr(IntPtr.Zero, sendFirmwareUpdateSistr);
		}
		
		/// <summary>
		/// Runs on the first ToyPutAway after subscribing, and unsubscribes itself so it runs once
		/// per StartFirmwareUpdate.
		/// </summary>
		private void ToyBox_ToyPutAway (object sender, ToyPutAwayEventArgs e)
		{
			ToyBox.Instance.ToyPutAway -= ToyBox_ToyPutAway;
			RequestFirmwareUpdate(_toyName, CachedFirmwareFilepath);
		}

        #endregion

		#region Public Events

		public event EventHandler<EventArgs> FirmwareUpdateComplete;
		public event EventHandler<EventArgs> FirmwareUpdateFailed;
		public event EventHandler<FirmwareUpdateProgressChangedEventArgs> FirmwareUpdateProgressChanged;
		
		#endregion
	}

    public sealed class FirmwareNeedsUpdateEventArgs : EventArgs
    {
        public FirmwareNeedsUpdateEventArgs(string filepath)
        {
            Filepath = filepath;
        }
        
        public string Filepath { get; private set; }
    } 
	
	[Serializable]
	public sealed class LatestFirmwareVersionReceivedEventArgs : EventArgs
	{
		public LatestFirmwareVersionReceivedEventArgs (string versionString)
		{
			VersionString = versionString;
		}
		
		public string VersionString { get; private set; }
	}
	
	[Serializable]
	public sealed class LatestFirmwareFilepathReceivedEventArgs : EventArgs
	{
		public LatestFirmwareFilepathReceivedEventArgs (string filepath)
		{
			Filepath = filepath;
		}
		
		public string Filepath { get; private set; }
	}
	
	public sealed class FirmwareUpdateProgressChangedEventArgs : EventArgs
	{
		public FirmwareUpdateProgressChangedEventArgs ()
		{
		}
		
		/// <summary>
		/// Whole-number progress parsed from the progress key of a firmwareprogress sistr.
		/// </summary>
		public int newProgress { get; set; }
	}
	#endregion

	#region Implementations
	
	public class ForceBandFirmwareVersionProvider : IToyFirmwareVersionProvider
	{
		#region Properties
		private IToy _toy;
		#endregion
		#region Class Lifecycle
		
		// Constructor
		public ForceBandFirmwareVersionProvider (IToy toy)
		{
			// Store a pointer to the toy that we can access
			_toy = toy;
		}
		
		#endregion
		#region Implementation
		
		#region IToyFirmwareVersionProvider implementation

		public event EventHandler<ToyFirmwareVersionReceivedEventArgs> ToyFirmwareReceived;

        /// <summary>
        /// Queries the toy passed to the constructor; the toy argument is not read.
        /// </summary>
        public void RequestToyFirmware (IToy toy)
		{
			// Listen for incoming sistr messages from the toy
			_toy.ReceivedResponse += Toy_ReceivedResponse;

			// Create the sistr
			var sistr = SistrFactory.MakeSistr('b', "fwgetversmainapp");
		
			// Send the sistr to the toy
			_toy.SendSistr(sistr);
		}
		#endregion

        /// <summary>
        /// Only FirmwareGetVersion responses are handled; any other response leaves the
        /// subscription in place until a version arrives.
        /// </summary>
        private void Toy_ReceivedResponse (object sender, ToyReceivedResponseEventArgs e)
		{
			switch (e.Response.Type)
			{
				case Response.ResponseType.FirmwareGetVersion:
				{
					var version = e.Response.Data["vers"];
					HandleToyReceivedVersion(version);
					break;
				}
			}
		}
		
		private void HandleToyReceivedVersion (string version)
		{
			// Stop listening for anymore versions from that toy
			_toy.ReceivedResponse -= Toy_ReceivedResponse;
			
			if (ToyFirmwareReceived != null)
			{
				// The event carries the constructor's toy together with the vers value from the
				// response.
				ToyFirmwareReceived(this, new ToyFirmwareVersionReceivedEventArgs(_toy, version));
			}
		}
		#endregion
	}
	
	[Serializable]
	public class ToyFirmwareVersionReceivedEventArgs : EventArgs
	{
		public ToyFirmwareVersionReceivedEventArgs (IToy toy, string firmwareVersion)
		{
			FirmwareVersion = firmwareVersion;
			Toy = toy;
		}
		
		public string FirmwareVersion { get; private set; }
		public IToy Toy { get; private set; }
	}
	#endregion
}
