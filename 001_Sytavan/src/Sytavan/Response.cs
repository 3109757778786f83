using System;
using System.Collections.Generic;
using System.Text;

namespace Sytavan
{
	/// <summary>
	/// Response.
	/// </summary>
	public class Response
	{
		#region Enumerations/Types

		/// <summary>
		/// Specifies the type of a response received from the API.
		/// </summary>
		public enum ResponseType
		{
			SetPlayMode,
			Sensor,
			EnableSystemModeChangedNotification,
			EnableGestureEventNotification,
			EnablePeerConnectionEventNotification,
			Raw,
			FirmwareGetVersion,
			GetCurrentWeapon,
			GetPlayUnlockModes,
			GetHoloCounts,
			SetNextHoloLocationSpherical,
			SetNextHoloLocationXYZ,
			DecrementHolocronCount,
			ClearHolocronCount,
			FindHolocronNow,
			EnableForceAwarenessEvents,
			SetHolocronRarity,
			GetAngleToHolocron,
			GetMACAddress,
			GetAudioVolume,
			SetAudioVolume,
			GetBatteryVoltage,
			EnableBatteryStateNotification,
			GetBatteryInfo,
			GetBatteryState,
			SetPlayUnlockModes,
			EnableMenuItemChangedNotification,
			GetUSBState,
			EnableButtonEventNotification,
			FirmwareConfigWrite,
			GetPeerConnectionState,
			GetEnabledWeaponMask,
			SetEnabledWeaponMask
		};

		#endregion Enumerations/Types

		#region Constructors

		/// <summary>
		/// Type and data are stored as given; data is neither copied nor checked.
		/// </summary>
		public Response(ResponseType type, IDictionary<string, string> data) {
			Type = type;
			Data = data;
		}

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Converts the response to a meaningful string to pass to Debug.Log.
		/// </summary>
		/// <returns>A Format(..) string representing Response.Type and Response.Data</returns>
		public override string ToString() {
			// Data is enumerated without a null check, so a Response built with null data throws
			// here.
			var sb = new StringBuilder("<");
			foreach (var kvp in Data) {
				sb.AppendFormat("{0}={1};", kvp.Key, kvp.Value);
			}
			sb.Append(">");

			return string.Format("[Response: Type={0}, Data={1}]", Type, sb.ToString());
		}

		#endregion Overrides

		#region Properties
		
		/// <summary>
		/// Gets or sets the type of the response.
		/// </summary>
		/// <value>The type of the response.</value>
		public ResponseType Type { get; private set; }


		/// <summary>
		/// Gets or sets the data of the response.
		/// </summary>
		/// <value>The data of the response.</value>
		public IDictionary<string, string> Data { get; private set; }

		#endregion Properties
	}
}
