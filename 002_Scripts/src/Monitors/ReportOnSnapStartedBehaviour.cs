/*
 * Reports each time the attached snap component begins a snap, and follows reassignment: Awake
 * subscribes to the serialized component, and the SnapTo setter moves the subscription to the new
 * one.
 */
using ModulePresentationV2;
using System;
using UI;
using UnityEngine;

namespace Monitors
{
	public class ReportOnSnapStartedBehaviour : AbstractMonitorBehaviour
	{
		[SerializeField]
		private ScrollViewSnapToBehaviour _snapTo;

		public ScrollViewSnapToBehaviour SnapTo
		{
			set
			{
				// Unsubscribing from the old component first stops it from still triggering
				// reports after it is replaced.
				UnregisterSnapEvents();

				_snapTo = value;

				RegisterSnapEvents();
			}
		}

		private void Awake()
		{
			RegisterSnapEvents();
		}

		private void RegisterSnapEvents()
		{
			if(_snapTo != null)
			{
				_snapTo.SnapBegan += snapTo_SnapBegan;
			}
		}

		private void snapTo_SnapBegan(object sender, SnapEventArgs e)
		{
			OnReported(EventArgs.Empty);
		}

		private void OnDestroy()
		{
			UnregisterSnapEvents();
		}

		private void UnregisterSnapEvents()
		{
			if(_snapTo != null)
			{
				_snapTo.SnapBegan -= snapTo_SnapBegan;
			}
		}
	}
}
