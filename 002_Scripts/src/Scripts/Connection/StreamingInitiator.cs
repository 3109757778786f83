/*
 * Starts the streaming adapter listening whenever the connection adapter is or becomes connected,
 * and stops it on Cleanup. States other than Connected are ignored, so a disconnect does not stop
 * listening. Only Cleanup stops it, and Cleanup also detaches the connection handler.
 */
using Connection;
using Scripts.Connection;

namespace Scripts.Connection
{
	/// <summary>
	/// Makes sure the streaming adapter knows when to start and stop streaming.
	/// </summary>
	public class StreamingInitiator
	{
		private IForceBandAdapter _streamingAdapter;

		private IConnectionAdapter _connectionAdapter;
	    
		public StreamingInitiator(IForceBandAdapter streamingAdapter, IConnectionAdapter connectionAdapter)
		{
			_streamingAdapter = streamingAdapter;

			// This covers a band connected before construction, which would otherwise not stream
			// until the next Connected event.
			if (connectionAdapter.ConnectionState == ConnectionState.Connected)
				_streamingAdapter.StartListening();

			_connectionAdapter = connectionAdapter;
			_connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
		}

		private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
		{
			if (e.ConnectionState == ConnectionState.Connected)
				_streamingAdapter.StartListening();
		}

		public void Cleanup()
		{
			if (_streamingAdapter != null)
			{
				_streamingAdapter.StopListening();
			}

			if (_connectionAdapter != null)
			{
				_connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
			}
		}
	}
}
