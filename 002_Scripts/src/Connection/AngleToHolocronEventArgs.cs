/*
 * Event arguments carrying one settable float, Angle, filled after construction.
 */
using System;

namespace Connection
{
	public class AngleToHolocronEventArgs : EventArgs
	{
		public AngleToHolocronEventArgs()
		{
		}

		public float Angle { get; set; }
	}
}
