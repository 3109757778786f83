using System;

namespace Sytavan.Bridge
{
	/// <summary>
	/// Recieved sistr event arguments.
	/// </summary>
	[Serializable]
	public sealed class ReceivedSistrEventArgs : EventArgs
	{
		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Sytavan.Bridge.ReceivedSistrEventArgs"/> class.
		/// </summary>
		/// <param name="sistrObject">Sistr object.</param>
		/// <param name="sistr">Sistr.</param>
		public ReceivedSistrEventArgs (IntPtr sistrObject, SistrFactory.ParsedSistr sistr)
		{
			// Both setters are private, so the values never change after construction.
			SistrObject = sistrObject;
			Sistr = sistr;
		}
		
		#endregion
		
		#region Properties

		/// <summary>
		/// Raw native handle taken from the callback. This class never frees it.
		/// </summary>
		public IntPtr SistrObject { get; private set; }
		
		public SistrFactory.ParsedSistr Sistr { get; private set; }

		#endregion
	}
}
