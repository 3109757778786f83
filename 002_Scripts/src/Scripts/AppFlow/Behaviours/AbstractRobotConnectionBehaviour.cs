/*
 * Base for robot connections. Subclasses implement Connect and call SetConnectionState, which
 * stores the state and then raises ConnectionStateChanged, even when the state has not changed.
 */
using Scripts.Connection;
using UnityEngine;

namespace Scripts.AppFlow.Behaviours
{
	public abstract class AbstractRobotConnectionBehaviour : MonoBehaviour, IConnectionReporter
	{
		ConnectionState _state;

		public ConnectionState State 
		{
			get { return _state; }
		}

		public event System.EventHandler<ConnectionEventArgs> ConnectionStateChanged;

		protected void SetConnectionState(ConnectionState state)
		{
			_state = state;

			if (ConnectionStateChanged != null)
			{
				ConnectionStateChanged(this, new ConnectionEventArgs
				{
					ConnectionState = state,
				});
			}
		}

		public abstract void Connect();
	}
}
