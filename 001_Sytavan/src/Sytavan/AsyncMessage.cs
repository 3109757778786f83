using System;
using System.Collections.Generic;
using System.Text;

namespace Sytavan
{
	/// <summary>
	/// An asynchronous message sent by a toy.
	/// </summary>
	public class AsyncMessage
	{
		#region Enums

		/// <summary>
		/// The kind of asynchronous message.
		/// </summary>
		public enum AsyncMessageType
		{
			/// <summary>
			/// Values are numbered implicitly from 0, so reordering or inserting entries changes
			/// their numeric values.
			/// </summary>
			Sensor,
			SystemModeUpdate,
			Gesture,
			PeerConnectionEvent,
			Raw,
			FirmwareUpdate,
			MenuItemChanged,
			Button,
			FirmwareConfigWriteComplete,
			GetHoloCounts,
			ForceAwarenessEvent,
			CapacitiveTouchEvent,
			BatteryStateChanged
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Sytavan.AsyncMessage"/> class.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="data">Data.</param>
		public AsyncMessage(AsyncMessageType type, IDictionary<string, string> data)
		{
			Type = type;
			// Data is kept by reference, so later changes to the dictionary show through.
			Data = data;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the message type.
		/// </summary>
		/// <value>The type.</value>
		public AsyncMessageType Type { get; private set; }

		/// <summary>
		/// Gets the message data.
		/// </summary>
		/// <value>The data.</value>
		public IDictionary<string, string> Data { get; private set; }

		#endregion

		#region Methods

		public override string ToString()
		{
			var dataString = new StringBuilder("<");

			// Data must not be null, or this throws. Example: x=1, y=2 gives Data=<x=1;y=2;>.
			foreach (var pair in Data)
			{
				dataString.AppendFormat("{0}={1};", pair.Key, pair.Value);
			}

			dataString.Append(">");

			return string.Format("[AsyncMessage: Type={0}, Data={1}]", Type, dataString.ToString());
		}

		#endregion
	}
}
