using System;

namespace Sytavan
{
	/// <summary>
	/// Sytavan Toy received response event arguments
	/// </summary>
	[Serializable]
	public sealed class ToyReceivedResponseEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Sytavan.ToyReceivedResponseEventArgs"/> class.
		/// </summary>
		/// <param name="response">Response.</param>
		public ToyReceivedResponseEventArgs(Response response)
		{
			// The response is stored as given; this class never inspects or copies it.
			Response = response;
		}

		/// <summary>
		/// The Processed response from Sytavan. Responses are small pieces of information Sytavan sends over asynchronously.
		/// </summary>
		/// <value>The response.</value>
		public Response Response { get; private set; }
	}
}
