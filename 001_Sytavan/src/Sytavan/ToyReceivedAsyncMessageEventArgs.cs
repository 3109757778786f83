using System;

namespace Sytavan
{
	/// <summary>
	/// Toy received event message.
	/// </summary>
	[ Serializable ]
	public sealed class ToyReceivedAsyncMessageEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Sytavan.ToyReceivedAsyncMessageEventArgs"/> class.
		/// </summary>
		/// <param name="asyncMessage">Async message.</param>
		public ToyReceivedAsyncMessageEventArgs(AsyncMessage asyncMessage)
		{
			// The message is stored as given; the class never inspects or copies it.
			AsyncMessage = asyncMessage;
		}

		/// <summary>
		/// Gets the async message.
		/// </summary>
		/// <value>The async message.</value>
		public AsyncMessage AsyncMessage { get; private set; }
	}
}
