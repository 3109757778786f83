/*
 * Opens the Android location settings screen each time the assigned monitor raises Reported. It
 * subscribes in Awake and unsubscribes in OnDestroy.
 */
using System;
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace Settings
{
	public class OpenLocationSettingsOnMonitorReportedBehaviour : MonoBehaviour {
		[SerializeField, Require]
		private AbstractMonitorBehaviour _monitor;

		private void Awake()
		{
			_monitor.Reported += MonitorOnReported;
		}

		private void MonitorOnReported(object sender, EventArgs eventArgs)
		{
			OpenLocationSettings();
		}

		private void OpenLocationSettings()
		{
			Debug.Log("Opening location settings");

			// Each Java handle is disposed by its using block after startActivity returns, which
			// releases its JNI reference.
			using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				Debug.Log("Got handle to unity activity class");

				// The currentActivity static field of UnityPlayer is the running activity, which
				// launches the intent.
				using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {

					using (var locationSettingsIntentProvider = new AndroidJavaClass("com.ixdenodev.locationsettingsintentprovider.LocationSettingsIntentProvider")) {
						// The intent comes from a static method of the plugin class named above.
						using (var locationSettingsIntent = locationSettingsIntentProvider.CallStatic<AndroidJavaObject>("GetLocationSettingsIntent")) {
							activity.Call("startActivity", locationSettingsIntent);
						}
					}
				}
			}	
		}

		private void OnDestroy()
		{
			if (_monitor != null)
			{
				_monitor.Reported -= MonitorOnReported;
			}
		}
	}
}
