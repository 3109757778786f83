/*
 * An internal scene singleton that relays roll commands and the start-of-listening signal from a
 * roll command streaming adapter. By default the adapter is built on first use from the shared
 * connection adapter and the shared streaming adapter, and its events are subscribed at that
 * moment. SetRollCommandStreamingAdapter can put another adapter in its place, and StartListening,
 * StopListening and Cleanup all go to whichever adapter the field holds when they are called.
 */
using Scripts.Connection;
using Connection.Behaviours;
using Scripts.Connection.Behaviours;
using System;

namespace Connection
{
	internal class ForceBandRollCommandStreamingAdapterBehaviour : SingletonBehaviour<ForceBandRollCommandStreamingAdapterBehaviour>, 
	                                                               IForceBandAdapter,
	                                                               IRollCommandStreamingAdapter
	{
		IConnectionAdapter _connectionAdapter;
		IStreamingAdapter _streamingAdapter;
		IRollCommandStreamingAdapter _rollCommandStreamingAdapter;

		public event EventHandler<RollCommandEventArgs> RollCommandReceived;
		public event EventHandler<EventArgs> BeganListening;

		IConnectionAdapter ConnectionAdapter
		{
			get
			{
				if (_connectionAdapter == null)
				{
					_connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
				}
				return _connectionAdapter;
			}
		}

		IStreamingAdapter StreamingAdapter
		{
			get
			{
				if (_streamingAdapter == null)
				{
					_streamingAdapter = ForceBandStreamingAdapterBehaviour.Instance;
				}
				return _streamingAdapter;
			}
		}

		IRollCommandStreamingAdapter RollCommandStreamingAdapter
		{
			get
			{
				if (_rollCommandStreamingAdapter == null)
				{
					// Subscribing inside the getter means the relay is wired on the first call to
					// any member, with no Awake step, and happens once per created adapter.
					_rollCommandStreamingAdapter = new ForceBandRollCommandStreamingAdapter(ConnectionAdapter, StreamingAdapter);
					_rollCommandStreamingAdapter.RollCommandReceived += StreamingAdapter_RollCommandReceived;
					_rollCommandStreamingAdapter.BeganListening += RollCommandStreamingAdapter_BeganListening;
				}

				return _rollCommandStreamingAdapter;
			}
		}

		void StreamingAdapter_RollCommandReceived(object sender, RollCommandEventArgs e)
		{
			if (RollCommandReceived != null)
			{
				RollCommandReceived(this, e);
			}
		}

		void RollCommandStreamingAdapter_BeganListening(object sender, EventArgs e)
		{
			if (BeganListening != null)
			{
				BeganListening(this, e);
			}
		}

		/// <summary>
		/// Makes the given adapter (the editor's keyboard or touch stand-in) the source of the relayed
		/// roll commands.
		/// </summary>
		public void SetRollCommandStreamingAdapter (IRollCommandStreamingAdapter rollCommandStreamingAdapter)
		{
			// If this runs before the property is first read, the default adapter is never built;
			// after this, every StartListening, StopListening and Cleanup call goes to the given
			// adapter.
			_rollCommandStreamingAdapter = rollCommandStreamingAdapter;
			_rollCommandStreamingAdapter.RollCommandReceived += StreamingAdapter_RollCommandReceived;
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			// This reads the field so that teardown does not build an adapter, and Cleanup goes to
			// whichever adapter is current.
			if (_rollCommandStreamingAdapter != null)
			{
				_rollCommandStreamingAdapter.RollCommandReceived -= StreamingAdapter_RollCommandReceived;
				Cleanup();
			}
		}

		public void StartListening()
		{
			RollCommandStreamingAdapter.StartListening();
		}

		public void StopListening()
		{
			RollCommandStreamingAdapter.StopListening();
		}

		public void Cleanup()
		{
			RollCommandStreamingAdapter.Cleanup();
		}
	}
}
