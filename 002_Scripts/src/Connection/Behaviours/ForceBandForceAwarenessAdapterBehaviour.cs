/*
 * Wraps a Force Band force-awareness adapter in a scene singleton. Every command is forwarded to
 * it, and its initialisation, holocron count, rarity, locked-item, grab and angle events are
 * re-raised with this behaviour as sender, most of them after a debug log line. The inner adapter
 * is built on first use from the shared connection adapter and the inspector flag, which in
 * practice happens in Awake. Awake starts listening and then subscribes, and OnDestroy undoes both
 * and cleans the adapter up before the base singleton teardown.
 */
using Scripts.Connection;
using Connection.Behaviours;
using Scripts.Connection.Behaviours;
using StaticData;
using System;
using UnityEngine;

namespace Connection.Behaviours
{
	public class ForceBandForceAwarenessAdapterBehaviour : SingletonBehaviour<ForceBandForceAwarenessAdapterBehaviour>, 
															IForceAwarenessAdapter,
															IForceBandAdapter
	{
		IConnectionAdapter _connectionAdapter;
		IForceAwarenessAdapter _forceAwarenessAdapter;

		/// <summary>
		/// This is passed to the inner adapter's constructor, so only the value present when the
		/// adapter is first built in Awake has any effect; changing it later in the inspector does
		/// nothing.
		/// </summary>
		[SerializeField]
		bool _checkHoloCountOnInitialize = true;

		public event EventHandler<EventArgs> Initialized;
		public event EventHandler<HolocronCountReceivedEventArgs> HolocronCountReceived;
		public event EventHandler<EventArgs> HolocronCountDecremented;
		public event EventHandler<EventArgs> HolocronRarityCleared;
		public event EventHandler<EventArgs> FoundLockedItem;
		public event EventHandler<EventArgs> GrabbedItem;

		public event EventHandler<AngleToHolocronEventArgs> AngleToHolocron;

		IConnectionAdapter ConnectionAdapter
		{
			get
			{
				// The lookup is cached only once the singleton returns non-null; a null result is
				// looked up again on the next read.
				if (_connectionAdapter == null)
				{
					_connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
				}
				return _connectionAdapter;
			}
		}

		IForceAwarenessAdapter ForceAwarenessAdapter
		{
			get
			{
				if (_forceAwarenessAdapter == null)
				{
					// Building here reads the connection adapter and _checkHoloCountOnInitialize
					// exactly once, and the instance is then reused for every forwarded call.
					_forceAwarenessAdapter = new ForceBandForceAwarenessAdapter(ConnectionAdapter, _checkHoloCountOnInitialize);
				}

				return _forceAwarenessAdapter;
			}
		}

		public bool IsInitialized
		{
			get { return ForceAwarenessAdapter.IsInitialized; }
		}

		public override void Awake()
		{
			base.Awake();
			// Listening starts before the event handlers are attached, so anything the adapter
			// raises synchronously during StartListening reaches no handler here.
			StartListening();
			ForceAwarenessAdapter.Initialized += ForceAwarenessAdapter_Initialized;
			ForceAwarenessAdapter.HolocronCountReceived += ForceAwarenessAdapter_HolocronCountReceived;
			ForceAwarenessAdapter.HolocronCountDecremented += ForceAwarenessAdapter_HolocronCountDecremented;
			ForceAwarenessAdapter.HolocronRarityCleared += ForceAwarenessAdapter_HolocronRarityCleared;
			ForceAwarenessAdapter.FoundLockedItem += ForceAwarenessAdapter_FoundLockedItem;
			ForceAwarenessAdapter.GrabbedItem += ForceAwarenessAdapter_GrabbedItem;
			ForceAwarenessAdapter.AngleToHolocron += ForceAwarenessAdapter_AngleToHolocron;
		}
		
		void ForceAwarenessAdapter_Initialized(object sender, EventArgs e)
		{
			if (Initialized != null)
			{
				Initialized(this, e);
			}
		}

		void ForceAwarenessAdapter_HolocronCountReceived (object sender, HolocronCountReceivedEventArgs e)
		{
			Debug.Log("ForceBandForceAwarenessAdapterBehaviour + Holocron count received ");
			if (HolocronCountReceived != null)
			{
				HolocronCountReceived(this, e);
			}
		}

		void ForceAwarenessAdapter_HolocronCountDecremented(object sender, EventArgs e)
		{
			Debug.Log("ForceBandForceAwarenessAdapterBehaviour + Holocron count decremented ");
			if (HolocronCountDecremented != null)
			{
				HolocronCountDecremented(this, e);
			}
		}

		void ForceAwarenessAdapter_HolocronRarityCleared(object sender, EventArgs e)
		{
			Debug.Log("ForceBandForceAwarenessAdapterBehaviour + Holocron rarity cleared ");
			if (HolocronRarityCleared != null)
			{
				HolocronRarityCleared(this, e);
			}
		}
		
		void ForceAwarenessAdapter_FoundLockedItem(object sender, EventArgs e)
		{
			Debug.Log("ForceBandForceAwarenessAdapterBehaviour + Sending found locked item event ");
			if (FoundLockedItem != null)
			{
				FoundLockedItem(this, e);
			}
		}

		void ForceAwarenessAdapter_GrabbedItem(object sender, EventArgs e)
		{
			Debug.Log("ForceBandForceAwarenessAdapterBehaviour + Sending grabbed item event ");
			if (GrabbedItem != null)
			{
				GrabbedItem(this, e);
			}
		}

		void ForceAwarenessAdapter_AngleToHolocron(object sender, AngleToHolocronEventArgs e)
		{
			Debug.Log("ForceBandForceAwarenessAdapterBehaviour + Sending angle to holocron event ");
			if (AngleToHolocron != null)
			{
				AngleToHolocron(this, e);
			}
		}

		public void CheckForHoloCounts()
		{
			ForceAwarenessAdapter.CheckForHoloCounts();
		}

		public void DecrementHolocronCount(Rarity rarity)
		{
			ForceAwarenessAdapter.DecrementHolocronCount(rarity);
		}

		public void FindHolocronImmediately(Rarity rarity)
		{
			ForceAwarenessAdapter.FindHolocronImmediately(rarity);
		}

		public void EnableForceAwarenessEvents()
		{
			ForceAwarenessAdapter.EnableForceAwarenessEvents();
		}

		/// <summary>
		/// This is a parameterless shortcut for DecrementHolocronCount with Rarity.Common;
		/// FindUltimateHolocron below does the same for FindHolocronImmediately with
		/// Rarity.Ultimate.
		/// </summary>
		public void DecrementCommon()
		{
			DecrementHolocronCount(Rarity.Common);
		}

		public void FindUltimateHolocron()
		{
			FindHolocronImmediately(Rarity.Ultimate);
		}

		public void CheckAngleToHolocron()
		{
			ForceAwarenessAdapter.CheckAngleToHolocron();
		}

		public override void OnDestroy()
		{
			// All of this depends on the adapter having been built. The check reads the field
			// rather than the property, so teardown never creates an adapter just to clean it up.
			if (_forceAwarenessAdapter != null)
			{
				_forceAwarenessAdapter.Initialized -= ForceAwarenessAdapter_Initialized;
				_forceAwarenessAdapter.HolocronCountReceived -= ForceAwarenessAdapter_HolocronCountReceived;
				_forceAwarenessAdapter.HolocronCountDecremented -= ForceAwarenessAdapter_HolocronCountDecremented;
				_forceAwarenessAdapter.HolocronRarityCleared -= ForceAwarenessAdapter_HolocronRarityCleared;
				_forceAwarenessAdapter.FoundLockedItem -= ForceAwarenessAdapter_FoundLockedItem;
				_forceAwarenessAdapter.GrabbedItem -= ForceAwarenessAdapter_GrabbedItem;
				
				// Listening is stopped before Cleanup, the reverse of Awake's start, and the base
				// singleton teardown runs only after this adapter is released.
				StopListening();
				Cleanup();
			}
			base.OnDestroy();
		}

		/// <summary>
		/// This is public and is also used by OnDestroy; if it is called on its own before the
		/// adapter exists, the property builds one first and then cleans it up.
		/// </summary>
		public void Cleanup()
		{
			ForceAwarenessAdapter.Cleanup();
		}

		public void StartListening()
		{
			ForceAwarenessAdapter.StartListening();
		}

		public void StopListening()
		{
			ForceAwarenessAdapter.StopListening();
		}

		public void EnterForceAwarenessMode()
		{
			ForceAwarenessAdapter.EnterForceAwarenessMode();
		}

		public void ExitForceAwarenessMode()
		{
			ForceAwarenessAdapter.ExitForceAwarenessMode();
		}
	}
}
