/*
 * Decides whether the connected toy's firmware needs updating and raises either FirmwareVersionOk
 * or FirmwareNeedsUpdate with a file path. Each Connected state or CheckFirmware call asks the toy
 * for its version, then asks the internet provider for the latest version. If the internet version
 * is newer than both the bundled and the toy version, the code requests its file path and reports
 * an update with it. Otherwise, or if the provider fails, the toy version is compared with the
 * bundled one, pointing at the bundled file. The handler for each one-shot reply is attached just
 * before its request and detached when the reply arrives.
 */
using System;
using System.IO;
using Firmware;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Sytavan;
using UnityEngine;
using Utilities;

namespace Connection.Behaviours
{
	public class CheckForceBandFirmwareBehaviour : MonoBehaviour, IFirmwareChecker
	{
		public event EventHandler<EventArgs> FirmwareVersionOk;
		public event EventHandler<FirmwareNeedsUpdateEventArgs> FirmwareNeedsUpdate;

		[SerializeField]
		private string _bundledFirmwareVersion;

		[SerializeField]
		private string _bundledFirmwareVersionFilename;
		
		[SerializeField]
		private ForceBandFirmwareInternetProviderBehaviour _firmwareInternetProvider;
		
		private IToyFirmwareVersionProvider _toyFirmwareVersionProvider;
		private string _toyFirmwareVersion;
		/// <summary>
		/// Holds the internet version once it arrives; until then it keeps its initial value.
		/// </summary>
		private string _internetFirmwareVersion = "0.0.0";

		private IConnectionAdapter _connectionAdapter;

		void Start()
		{
			_connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
			_connectionAdapter.ConnectionStateChanged += _connectionAdapter_ConnectionStateChanged;
			_connectionAdapter.ToyCorrupted += _connectionAdapter_ToyCorrupted;
			_firmwareInternetProvider.FirmwareProviderFailed += FirmwareInternetProvider_FirmwareProviderFailed;
		}

		/// <summary>
		/// Detaches any pending version and file-path handlers so a late reply cannot start a
		/// second decision, then falls back to the bundled comparison.
		/// </summary>
		void FirmwareInternetProvider_FirmwareProviderFailed (object sender, EventArgs e)
		{
			_firmwareInternetProvider.LatestFirmwareVersionReceived -= FirmwareInternetProvider_LatestFirmwareVersionReceived;
			_firmwareInternetProvider.LatestFirmwareFilepathReceived -= FirmwareInternetProvider_LatestFirmwareFilepathReceived;
			CheckBundledFirmwareVersion(_toyFirmwareVersion);
		}

		void _connectionAdapter_ConnectionStateChanged (object sender, ConnectionEventArgs e)
		{
			if (e.ConnectionState == ConnectionState.Connected) 
			{
				CheckFirmware ();
			}
		}

		/// <summary>
		/// A corrupted toy skips every version comparison and always gets the bundled file. On
		/// Android that file is taken from the temporary cache path instead of streaming assets.
		/// </summary>
		void _connectionAdapter_ToyCorrupted (object sender, EventArgs e)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				SendFirmwareNeedsUpdate(Path.Combine(TemporaryCachePathUtility.TemporaryCachePath, _bundledFirmwareVersionFilename));
			}
			else
			{
				SendFirmwareNeedsUpdate(Path.Combine(Application.streamingAssetsPath, _bundledFirmwareVersionFilename));
			}
		}

		void OnDestroy()
		{
			if (_connectionAdapter != null) 
			{
				_connectionAdapter.ConnectionStateChanged -= _connectionAdapter_ConnectionStateChanged;
				_connectionAdapter.ToyCorrupted -= _connectionAdapter_ToyCorrupted;
			}
			if (_firmwareInternetProvider != null) 
			{
				_firmwareInternetProvider.FirmwareProviderFailed -= FirmwareInternetProvider_FirmwareProviderFailed;
			}

		}

		public void CheckFirmware() 
		{
			RequestToyFirmwareVersion();
		}

		private void FirmwareInternetProvider_LatestFirmwareVersionReceived (object sender, LatestFirmwareVersionReceivedEventArgs e)
		{
			_firmwareInternetProvider.LatestFirmwareVersionReceived -= FirmwareInternetProvider_LatestFirmwareVersionReceived;

			_internetFirmwareVersion = e.VersionString;
			// Example with bundled 1.2.0, internet 1.3.0 and toy 1.2.5: the internet version is
			// newer than both, so the file path is requested. With toy 1.3.0 the reply is
			// FirmwareVersionOk. With internet 1.1.0 the code falls through to the bundled check.
			if (FirmwareStringIsNewer(_bundledFirmwareVersion, _internetFirmwareVersion)) 
			{
				if (FirmwareStringIsNewer(_toyFirmwareVersion, _internetFirmwareVersion)) 
				{
					Debug.Log("Internet Firmware is Newer.  Updating now");
					// Attached before the request so a reply raised during the call is still
					// handled.
					_firmwareInternetProvider.LatestFirmwareFilepathReceived += FirmwareInternetProvider_LatestFirmwareFilepathReceived;
					_firmwareInternetProvider.RequestLatestFirmwareVersionFilepath();
				} 
				else 
				{
					SendFirmwareVersionOk();
				}
			} 
			else 
			{
				CheckBundledFirmwareVersion(_toyFirmwareVersion);
			}
		}

		private void RequestToyFirmwareVersion()
		{
		    AbstractConnectionAdapterBehaviour connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
		    ForceBandToy forceBandToy = connectionAdapter.ForceBandToy;
		    
		    // A fresh provider is built for each check, bound to the adapter's current toy. Its
		    // handler is removed once the version arrives.
		    _toyFirmwareVersionProvider = new ForceBandFirmwareVersionProvider(forceBandToy);
            _toyFirmwareVersionProvider.ToyFirmwareReceived += ToyFirmwareVersionProvider_ToyFirmwareReceived;
            _toyFirmwareVersionProvider.RequestToyFirmware(forceBandToy);
		}
		
		private void ToyFirmwareVersionProvider_ToyFirmwareReceived(object sender, ToyFirmwareVersionReceivedEventArgs e)
		{
			_toyFirmwareVersion = e.FirmwareVersion;
			_toyFirmwareVersionProvider.ToyFirmwareReceived -= ToyFirmwareVersionProvider_ToyFirmwareReceived;
			// Attached before RequestLatestFirmwareVersion so an immediate reply is not missed.
			// The handler detaches itself on receipt.
			_firmwareInternetProvider.LatestFirmwareVersionReceived += FirmwareInternetProvider_LatestFirmwareVersionReceived;
			
			_firmwareInternetProvider.RequestLatestFirmwareVersion();
		}

		private void CheckBundledFirmwareVersion (string toyVersion)
		{
			Debug.Log("CheckForceBandFirmwareBehaviour + checking bundled firmware version, toy: " + toyVersion + ", bundled: " + _bundledFirmwareVersion);
			// Reports an update only when the bundled version is strictly newer than the toy's. An
			// equal or older bundled version counts as OK.
			if (FirmwareStringIsNewer(toyVersion, _bundledFirmwareVersion))
			{
				string filepath = Path.Combine(Application.streamingAssetsPath, _bundledFirmwareVersionFilename);
				
				// On Android the bundled file is expected under the temporary cache path rather
				// than streaming assets.
				if (Application.platform == RuntimePlatform.Android)
				{
					filepath = Path.Combine(TemporaryCachePathUtility.TemporaryCachePath, _bundledFirmwareVersionFilename);
				}
				SendFirmwareNeedsUpdate(filepath);
			}
			else
			{
				SendFirmwareVersionOk();
			}
		}

		private void SendFirmwareVersionOk()
		{
			if (FirmwareVersionOk != null) 
			{
				FirmwareVersionOk(this, EventArgs.Empty);
			}
		}

		private void SendFirmwareNeedsUpdate(string filepath)
		{
			Debug.Log("CheckForceBandFirmwareBehaviour + Sending firmware needs update event");
			
			if (FirmwareNeedsUpdate != null)
			{
				FirmwareNeedsUpdate(this, new FirmwareNeedsUpdateEventArgs(filepath));
			}
		}

		private void FirmwareInternetProvider_LatestFirmwareFilepathReceived (object sender, LatestFirmwareFilepathReceivedEventArgs e)
		{		
			_firmwareInternetProvider.LatestFirmwareFilepathReceived -= FirmwareInternetProvider_LatestFirmwareFilepathReceived;
			SendFirmwareNeedsUpdate(e.Filepath);
		}

		/// <summary>
		/// Returns true only when target is strictly greater than source, comparing major, minor
		/// and patch as integers in that order. For example, source 1.9.0 and target 1.10.0 give
		/// true because 10 &gt; 9, unlike a plain string comparison. Both strings need at least
		/// three dot-separated numeric parts, or int.Parse or the array index throws.
		/// </summary>
		private bool FirmwareStringIsNewer(string source, string target)
		{
			string[] sourceParts = source.Split('.');
			string[] targetParts = target.Split('.');
			if (int.Parse(targetParts[0]) > int.Parse(sourceParts[0])) 
			{
				return true;
			}
			if (int.Parse(sourceParts[0]) > int.Parse(targetParts[0]))
			{
				return false;
			}
			if (int.Parse(targetParts[1]) > int.Parse(sourceParts[1])) 
			{
				return true;
			} 
			if (int.Parse(sourceParts[1]) > int.Parse(targetParts[1])) 
			{
				return false;
			}
			// The patch level only checks whether the target is greater. Equal versions fall
			// through to false.
			if (int.Parse(targetParts[2]) > int.Parse(sourceParts[2])) 
			{
				return true;
			}		
			
			return false;
		}
	}
}
