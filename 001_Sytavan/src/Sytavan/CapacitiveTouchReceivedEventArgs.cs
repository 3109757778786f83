using System;

using UnityEngine;

namespace Sytavan
{
	/// <summary>
	/// Locations.
	/// </summary>
	public enum CapacitiveTouchLocation {
		Hood,
		Trunk,
		LeftDoor,
		RightDoor,
		Roof,
		/// <summary>
		/// Used when the toy reports a location name not in the LMQ lookup table.
		/// </summary>
		Unknown
	};

	/// <summary>
	/// Capacitive touch received event args.
	/// </summary>
	[Serializable]
	public sealed class CapacitiveTouchReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// Location is fixed at construction and read-only afterwards.
		/// </summary>
		public CapacitiveTouchReceivedEventArgs(CapacitiveTouchLocation location)
		{
			Location = location;
		}

		public CapacitiveTouchLocation Location { get; private set; }
	}
}
