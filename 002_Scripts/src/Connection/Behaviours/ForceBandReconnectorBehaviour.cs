/*
 * Creates a Force Band reconnector in Awake from the shared connection adapter and the expected
 * connection state tracker, both looked up fresh from their singletons, and cleans it up in
 * OnDestroy.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using AppFlow;
using AppFlow.Behaviours;
using UnityEngine;
using Utilities;

namespace Connection.Behaviours
{
	public class ForceBandReconnectorBehaviour : MonoBehaviour
	{
		ICleanable _forceBandReconnector;

		IConnectionAdapter ConnectionAdapter
		{
			get { return AbstractConnectionAdapterBehaviour.Instance; }
		}

		IExpectedConnectionStateTracker ExpectedConnectionStateTracker
		{
			get { return ExpectedConnectionStateTrackerBehaviour.Instance; }
		}

		void Awake()
		{
			_forceBandReconnector = new ForceBandReconnector(ConnectionAdapter, ExpectedConnectionStateTracker);
		}

		void OnDestroy()
		{
			_forceBandReconnector.Cleanup();
		}
	}
}
