/*
 * Disconnects the toy through the connection adapter each time the assigned monitor raises
 * Reported. The handler is attached in Awake and detached on destroy. The adapter is fetched on
 * the first report and cached.
 */
using Attributes;
using ModulePresentationV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;

namespace Connection.Behaviours
{
	public class DisconnectForceBandOnMonitorReportedBehaviour : MonoBehaviour
	{
		[SerializeField]
		[Require]
		private AbstractMonitorBehaviour _monitor;
		
		private IConnectionAdapter _connectionAdapter;
		private IConnectionAdapter ConnectionAdapter {
			get {
				if (_connectionAdapter == null) {
					_connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
				}
				return _connectionAdapter;
			}
		}
		
		private void Awake ()
		{
			_monitor.Reported += Monitor_Reported;
		}

		private void Monitor_Reported (object sender, System.EventArgs e)
		{
			ConnectionAdapter.Disconnect();
		}

		private void OnDestroy ()
		{
			// A destroyed Unity object compares equal to null, so this skips unsubscribing from a
			// monitor that is already gone.
			if (_monitor != null) 
			{
				_monitor.Reported -= Monitor_Reported;
			}
		}
	}
}
