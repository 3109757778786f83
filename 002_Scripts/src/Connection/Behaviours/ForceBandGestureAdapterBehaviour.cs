/*
 * Turns the inspector-assigned Force Band connection adapter into a gesture adapter and relays its
 * GestureReceived events from a scene singleton. The adapter is built and subscribed in Awake, and
 * listening begins in Start when _startListeningOnStart is set. OnDestroy unsubscribes and cleans
 * up only if the adapter was built.
 */
using Scripts.Connection;
using Connection.Behaviours;
using Scripts.Connection.Behaviours;
using System;
using Attributes;
using UnityEngine;

namespace Connection.Behaviours
{
	public class ForceBandGestureAdapterBehaviour : SingletonBehaviour<ForceBandGestureAdapterBehaviour>, 
	                                                  IForceBandAdapter,
	                                                  IGestureAdapter
	{
		[SerializeField]
		[Require]
		ForceBandConnectionAdapterBehaviour _connectionAdapter;

		IGestureAdapter _gestureAdapter;

		[SerializeField]
		bool _startListeningOnStart = true;

		public event EventHandler<GestureReceivedEventArgs> GestureReceived;

		IGestureAdapter GestureAdapter
		{
			get
			{
				if (_gestureAdapter == null)
				{
					// This uses the serialized reference rather than the shared singleton, so
					// _connectionAdapter must be assigned before Awake.
					_gestureAdapter = new ForceBandGestureAdapter(_connectionAdapter);
				}

				return _gestureAdapter;
			}
		}

		public override void Awake()
		{
			base.Awake();
			GestureAdapter.GestureReceived += GestureAdapter_GestureReceived;
		}

		void Start()
		{
			if (_startListeningOnStart)
			{
				StartListening();
			}
		}

		/// <summary>
		/// Calls to this are compiled out unless UNITY_EDITOR is defined; in the editor it feeds a
		/// made-up gesture through the same relay as a real one.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void SendGestureReceived(GestureType gestureType)
		{
			GestureAdapter_GestureReceived(this, new GestureReceivedEventArgs{ Gesture = gestureType});
		}

		void GestureAdapter_GestureReceived(object sender, GestureReceivedEventArgs e)
		{
			if (GestureReceived != null)
			{
				GestureReceived(this, e);
			}
		}

		public void StartListening()
		{
			GestureAdapter.StartListening();
		}

		public void StopListening()
		{
			GestureAdapter.StopListening();
		}

		public void Cleanup()
		{
			GestureAdapter.Cleanup();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			if (_gestureAdapter != null)
			{
				_gestureAdapter.GestureReceived -= GestureAdapter_GestureReceived;
				Cleanup();
			}
		}
	}
}
