using System;
using System.Collections.Generic;
using Sytavan.Bridge;
using Sytavan.Debug;

namespace Sytavan
{
	/// <summary>
	/// Builds async messages from parsed sistrs.
	/// </summary>
	internal static class AsyncMessageFactory
	{
		#region Fields

		/// <summary>
		/// The async message types keyed by sistr name.
		/// </summary>
		private static readonly IDictionary<string, AsyncMessage.AsyncMessageType> AsyncMessageTypesForSistrNames;

		#endregion

		#region Constructor

		static AsyncMessageFactory()
		{
			// Name lookups ignore case, so "Sensor" and "SENSOR" both map to Sensor.
			// FirmwareUpdate and GetHoloCounts have no name here, so they are never built.
			AsyncMessageTypesForSistrNames = new Dictionary<string, AsyncMessage.AsyncMessageType>(StringComparer.InvariantCultureIgnoreCase)
			{
				{ "sensor", AsyncMessage.AsyncMessageType.Sensor },
				{ "systemmodechanged", AsyncMessage.AsyncMessageType.SystemModeUpdate },
				{ "userinputgestureevent", AsyncMessage.AsyncMessageType.Gesture },
				{ "peerconnectionevent", AsyncMessage.AsyncMessageType.PeerConnectionEvent },
				{ "raw", AsyncMessage.AsyncMessageType.Raw },
				{ "menuitemchg", AsyncMessage.AsyncMessageType.MenuItemChanged },
				{ "buttonevent", AsyncMessage.AsyncMessageType.Button },
				{ "fwconfigwritecomplete", AsyncMessage.AsyncMessageType.FirmwareConfigWriteComplete },
				{ "forceawareevent", AsyncMessage.AsyncMessageType.ForceAwarenessEvent },
				{ "captouch", AsyncMessage.AsyncMessageType.CapacitiveTouchEvent },
				{ "battstatechange", AsyncMessage.AsyncMessageType.BatteryStateChanged }
			};
		}

		#endregion

		#region Methods

		/// <summary>
		/// Makes an async message from a parsed sistr.
		/// </summary>
		/// <returns>The async message, or null if the sistr is not a known async message.</returns>
		/// <param name="parsedSistr">Parsed sistr.</param>
		public static AsyncMessage MakeAsyncMessage(SistrFactory.ParsedSistr parsedSistr)
		{
			// parsedSistr must not be null. Only type 'a' sistrs become async messages; any other
			// type is logged and gives null.
			if (parsedSistr.Type != 'a')
			{
				DLog.Error("Could not make a async message, the type is not recognized: " + parsedSistr.Type);
				return null;
			}

			// Checking first avoids the KeyNotFoundException that the indexer would throw for an
			// unknown name.
			if (!AsyncMessageTypesForSistrNames.ContainsKey(parsedSistr.Name))
			{
				DLog.Error("Could not make an async message, the name is not recognized: " + parsedSistr.Name);
				return null;
			}

			var messageType = AsyncMessageTypesForSistrNames[parsedSistr.Name];

			// DataDictionary is passed on as it is, without copying.
			return new AsyncMessage(messageType, parsedSistr.DataDictionary);
		}

		#endregion
	}
}
