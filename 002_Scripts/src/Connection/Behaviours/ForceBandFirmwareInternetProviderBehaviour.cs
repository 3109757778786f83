using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Firmware;
using Sytavan;

namespace Connection.Behaviours
{
    /// <summary>
    /// Concrete behaviour that retrieves the ForceBand firmware from the Internet.
    /// </summary>
    public class ForceBandFirmwareInternetProviderBehaviour : MonoBehaviour, IFirmwareProvider
    {
        /// <summary>
        /// Event triggered when the latest firmware version is received
        /// </summary>
        public event EventHandler<LatestFirmwareVersionReceivedEventArgs> LatestFirmwareVersionReceived;

        /// <summary>
        /// Event triggered when the latest firmware file has been downloaded and saved
        /// </summary>
        public event EventHandler<LatestFirmwareFilepathReceivedEventArgs> LatestFirmwareFilepathReceived;

        /// <summary>
        /// This is set from the "path" field of the version response.
        /// RequestLatestFirmwareVersionFilepath reads it, so a version request must succeed first.
        /// </summary>
        private string _firmwareURL;

        [SerializeField]
        private string _url = "https://firmware-api.example/v1/firmware/forceband/current";

        /// <summary>
        /// The value is in seconds, and the same limit applies to both the version request and the
        /// file download.
        /// </summary>
        [SerializeField]
        private float _timeoutForSeconds = 5;

        /// <summary>
        /// This field doubles as a flag. RequestTimeout sets it to null when it fires, and a
        /// request that finds it null after its response stops without raising anything.
        /// </summary>
        private Coroutine _timeoutCoroutine;

        /// <summary>
		/// Event raised when requesting the firmware version or downloading the firmware file fails or times out
		/// </summary>
		public event EventHandler<System.EventArgs> FirmwareProviderFailed;

        /// <summary>
        /// Requests the latest firmware version.
        /// </summary>
        public void RequestLatestFirmwareVersion()
        {
            StartCoroutine(GetLatestFirmwareVersionString());
        }

        /// <summary>
        /// Gets the latest firmware version string. This coroutine must be initiated so that we don't lock up the main thread
        /// </summary>
        /// <returns>The latest firmware version string.</returns>
        private IEnumerator GetLatestFirmwareVersionString()
        {
            // The timer starts before the request. If it fires first, FirmwareProviderFailed is
            // raised and the late response is dropped.
            _timeoutCoroutine = StartCoroutine(RequestTimeout());
            WWW www = new WWW(_url);
            yield return www;
            if (_timeoutCoroutine == null)
                yield break;
            // On a request error, the version is reported as "0.0.0" instead of raising
            // FirmwareProviderFailed.
            if (www.error == null)
            {
                I2.Loc.SimpleJSON.JSONNode json = I2.Loc.SimpleJSON.JSON.Parse(www.text);
                // When parsing yields null, the timer is left running, so this request ends with
                // FirmwareProviderFailed once the timeout expires.
                if (json != null)
                {
                    string version = json["version"];
					_firmwareURL = json ["path"];
                    // The timer is stopped before raising the event so it cannot also report
                    // failure later.
                    StopCoroutine(_timeoutCoroutine);
                    SendLatestFirmwareVersionReceived(version);
                }
            }
            else
            {
                StopCoroutine(_timeoutCoroutine);
                SendLatestFirmwareVersionReceived("0.0.0");
            }
        }

        /// <summary>
        /// Causes a firmware timeout if we don't download firmware within the set amount of seconds
        /// </summary>
        /// <returns>The timeout.</returns>
        private IEnumerator RequestTimeout()
        {
            // Clearing the field after the wait is what marks the pending request as timed out.
            yield return new WaitForSeconds(_timeoutForSeconds);
            _timeoutCoroutine = null;
            SendFirmwareFailed();
        }

        /// <summary>
        /// Sends the latest firmware version received event when the latest firmware string has been retrieved
        /// </summary>
        /// <param name="version">Version.</param>
        private void SendLatestFirmwareVersionReceived(string version)
        {
            if (LatestFirmwareVersionReceived != null)
                LatestFirmwareVersionReceived(this, new LatestFirmwareVersionReceivedEventArgs(version));
        }
			
		/// <summary>
		/// Requests the latest firmware version filepath.
		/// </summary>
		public void RequestLatestFirmwareVersionFilepath()
		{
            // This downloads from the path stored by the most recent successful version response.
            StartCoroutine(DownloadFirmware(_firmwareURL));
		}

        /// <summary>
        /// Sends the firmware failed event 
        /// </summary>
		private void SendFirmwareFailed()
		{
			if(FirmwareProviderFailed != null)
				FirmwareProviderFailed(this, EventArgs.Empty);
		}

        /// <summary>
        /// Downloads the firmware from the given URL. This coroutine needs to be initiated so we don't lock up the main thread
        /// </summary>
        /// <returns>The firmware.</returns>
        /// <param name="url">URL.</param>
		private IEnumerator DownloadFirmware(string url)
		{
            _timeoutCoroutine = StartCoroutine(RequestTimeout());
			WWW www = new WWW(url);
			yield return www;
			if (_timeoutCoroutine == null)
				yield break;
			// The response arrived in time, so the timer is stopped for every branch below.
			StopCoroutine(_timeoutCoroutine);
			if (www.error == null)
			{
				// A successful response whose body contains "Error" is treated as a failure.
				if (!String.IsNullOrEmpty(www.text) && www.text.Contains("Error"))
				{
					SendFirmwareFailed();
					
				}
				else
				{
	                // A new GUID name gives each download its own .zip file under
	                // persistentDataPath.
	                string uniqueFilename = System.Guid.NewGuid().ToString() + ".zip";
                    string filepath = System.IO.Path.Combine(Application.persistentDataPath, uniqueFilename);
					
					// Write the data into the new firmware file
					try
					{
						var fileStream = new System.IO.FileStream(filepath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
						fileStream.Write(www.bytes, 0, www.bytesDownloaded);
						fileStream.Close();
						// The event is raised inside the try block, so an exception from a
						// listener is also caught and reported as FirmwareProviderFailed.
						if (LatestFirmwareFilepathReceived != null)
							LatestFirmwareFilepathReceived(this, new LatestFirmwareFilepathReceivedEventArgs(filepath));
					}
					catch (Exception e)
					{
						Debug.Log("Exception e " + e);
						SendFirmwareFailed();

					}
				}
			}
			else
			{
				SendFirmwareFailed();
			}
		}
    }
}
