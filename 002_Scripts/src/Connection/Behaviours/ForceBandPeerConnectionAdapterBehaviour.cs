/*
 * Relays a Force Band peer connection adapter, built lazily from the shared connection adapter,
 * through a scene singleton that re-raises PeerConnectionStateChanged and exposes CurrentState.
 * Subscription and the optional start of listening both happen in Start, so state changes raised
 * before Start are not relayed.
 */
using Scripts.Connection;
using Connection.Behaviours;
using Scripts.Connection.Behaviours;
using System;
using UnityEngine;

namespace Connection.Behaviours
{
	public class ForceBandPeerConnectionAdapterBehaviour : SingletonBehaviour<ForceBandPeerConnectionAdapterBehaviour>, 
	                                                  IForceBandAdapter,
	                                                  IPeerConnectionAdapter
	{
		[SerializeField]
		MockForceBandPeerConnectionAdapter _mockConnectionAdapter;

		IPeerConnectionAdapter _peerConnectionAdapter;

		[SerializeField]
		bool _startListeningOnStart = true;

		public event EventHandler<PeerConnectionStateChangedEventArgs> PeerConnectionStateChanged;

		/// <summary>
		/// Reading this before Start already builds the inner adapter, and Start then subscribes to
		/// that same instance.
		/// </summary>
		public PeerConnectionState CurrentState
		{
			get { return PeerConnectionAdapter.CurrentState; }
		}

		IPeerConnectionAdapter PeerConnectionAdapter
		{
			get
			{
				if (_peerConnectionAdapter == null)
				{
					_peerConnectionAdapter = new ForceBandPeerConnectionAdapter(AbstractConnectionAdapterBehaviour.Instance);
				}

				return _peerConnectionAdapter;
			}
		}

		void Start()
		{
			PeerConnectionAdapter.PeerConnectionStateChanged += PeerConnectionAdapter_PeerConnectionStateChanged;

			if (_startListeningOnStart)
			{
				StartListening();
			}
		}

		void PeerConnectionAdapter_PeerConnectionStateChanged (object sender, PeerConnectionStateChangedEventArgs e)
		{
			if (PeerConnectionStateChanged != null)
			{
				PeerConnectionStateChanged(this, e);
			}
		}

		public void StartListening()
		{
			PeerConnectionAdapter.StartListening();
		}

		public void StopListening()
		{
			PeerConnectionAdapter.StopListening();
		}

		public void Cleanup()
		{
			PeerConnectionAdapter.Cleanup();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			// Cleanup runs while the relay handler is still attached, so a state change raised
			// synchronously during cleanup is still forwarded.
			if (_peerConnectionAdapter != null)
			{
				Cleanup();
				_peerConnectionAdapter.PeerConnectionStateChanged -= PeerConnectionAdapter_PeerConnectionStateChanged;
			}
		}
	}
}
