/*
 * Maps two force-awareness adapter events, an item found locked and an item grabbed, to blackboard
 * flags and the Reported event. Callers opt in through the Register methods, and a flag on each
 * keeps that subscription from being added twice. Each handler sets its blackboard boolean,
 * unsubscribes itself so it fires once per registration, and then raises Reported. OnDestroy
 * unsubscribes both.
 */
using UnityEngine;
using ModulePresentationV2;
using Connection;
using NodeCanvas.Framework;

namespace Scripts.ForceAwareness.ForceAwarenessFTUE
{
	public class ForceAwarenessReporterBehaviour : AbstractMonitorBehaviour
	{
		IForceAwarenessAdapter _forceAwarenessAdapter;
		IForceAwarenessAdapter ForceAwarenessAdapter
		{
			get
			{
				if (_forceAwarenessAdapter == null)
				{
					_forceAwarenessAdapter = SingletonBehaviour<global::Connection.Behaviours.ForceBandForceAwarenessAdapterBehaviour>.Instance;
				}
				return _forceAwarenessAdapter;
			}
		}

		[Attributes.Require]
		[SerializeField]
		private Blackboard _blackboard;
		bool _registeredForLock;
		bool _registeredForGrabbed;

		public void RegisterForLockedOnEvent()
		{
			if (!_registeredForLock)
			{
				ForceAwarenessAdapter.FoundLockedItem += ForceAwarenessAdapter_FoundLockedItem;
				_registeredForLock = true;
			}
		}

		public void RegisterForHolocronGrabbedEvent()
		{
			if (!_registeredForGrabbed)
			{
				ForceAwarenessAdapter.GrabbedItem += ForceAwarenessAdapter_GrabbedItem;
				_registeredForGrabbed = true;
			}
		}

		public void UnregisterForLockedOnEvent()
		{
			// Both unregister methods read the cached field rather than the property, so they rely
			// on an earlier Register call having fetched the adapter.
			_forceAwarenessAdapter.FoundLockedItem -= ForceAwarenessAdapter_FoundLockedItem;
			_registeredForLock = false;
		}

		public void UnregisterForHolocronGrabbedEvent()
		{
			_forceAwarenessAdapter.GrabbedItem -= ForceAwarenessAdapter_GrabbedItem;
			_registeredForGrabbed = false;
		}

		void ForceAwarenessAdapter_FoundLockedItem(object sender, System.EventArgs e)
		{
			// The blackboard keys are fixed in code here, unlike the other monitors, which take a
			// configurable name.
			_blackboard.SetValue("HolocronLocked", true);
			if (_forceAwarenessAdapter != null)
			{
				UnregisterForLockedOnEvent();
			}
			OnReported(System.EventArgs.Empty);
		}

		void ForceAwarenessAdapter_GrabbedItem(object sender, System.EventArgs e)
		{
			_blackboard.SetValue("HolocronGrabbed", true);
			if (_forceAwarenessAdapter != null)
			{
				UnregisterForHolocronGrabbedEvent();
			}
			OnReported(System.EventArgs.Empty);
		}

		void OnDestroy()
		{
			if(_forceAwarenessAdapter != null)
			{
				UnregisterForLockedOnEvent();
				UnregisterForHolocronGrabbedEvent();
			}
		}
	}
}
