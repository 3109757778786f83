/*
 * Listens to native bridge messages. After a toy reports a disconnected state, it waits a set
 * number of seconds, then disconnects and reconnects if the connection adapter is still not
 * connected. The subscription is made in Start and removed in OnDestroy.
 */
using System.Collections;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Sytavan;
using Sytavan.Bridge;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ResetConnectionOnTimeoutBehaviour : MonoBehaviour
{
	private IConnectionAdapter _connectionAdapter;
	private IConnectionAdapter ConnectionAdapter
	{
		get
		{
			if (_connectionAdapter == null)
			{
				_connectionAdapter =
					SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
			}

			return _connectionAdapter;
		}
	}

	[SerializeField]
	private float _timeout = 20.0f;

	void Start ()
	{
		NativeBridge.ReceivedSistr += NativeBridgeOnReceivedSistr;
	}

	private void NativeBridgeOnReceivedSistr(object sender, ReceivedSistrEventArgs receivedSistrEventArgs)
	{
		if (receivedSistrEventArgs.Sistr.Name == "toychangedstate")
		{
			int newToyState = int.Parse(receivedSistrEventArgs.Sistr.DataDictionary["state"]);
			ToyState toyState = (ToyState) newToyState;
			if (toyState == ToyState.Disconnected)
			{
				// Stopping earlier coroutines restarts the wait, so repeated disconnect reports
				// lead to a single check, timed from the latest report (20 seconds by default).
				StopAllCoroutines();
				StartCoroutine(WaitForTimeout());
			}
		}
	}

	private IEnumerator WaitForTimeout()
	{
		yield return new WaitForSeconds(_timeout);

		if (ConnectionAdapter.ConnectionState != ConnectionState.Connected)
		{
			Debug.Log("Timed out Connecting to the Force Band.");
			ConnectionAdapter.Disconnect();
			ConnectionAdapter.Reconnect();
		}
		
	}

	private void OnDestroy()
	{
		NativeBridge.ReceivedSistr -= NativeBridgeOnReceivedSistr;
	}
}
