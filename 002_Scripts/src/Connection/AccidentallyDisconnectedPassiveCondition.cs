/*
 * Passive condition that caches the adapter's AccidentallyDisconnected flag and reports it through
 * IsMet. The flag is read once at construction and re-read on every AccidentalDisconnect and every
 * connection state change.
 */
using System;
using ConditionsV2;
using Scripts.Connection;

namespace Connection
{
	public class AccidentallyDisconnectedPassiveCondition : AbstractCondition
	{
		private bool _accidentallyDisconnected;
		private IConnectionAdapter _connectionAdapter;
		
		public AccidentallyDisconnectedPassiveCondition (IConnectionAdapter connectionAdapter)
		{
			_connectionAdapter = connectionAdapter;
			
			// Seeds the cache from the adapter so IsMet is correct before any event arrives.
			_accidentallyDisconnected = _connectionAdapter.AccidentallyDisconnected;
			
			_connectionAdapter.AccidentalDisconnect += ConnectionAdapter_AccidentalDisconnect;
			_connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
		}
	
		public override bool IsMet {
			get {
				return _accidentallyDisconnected;
			}
		}

		private void ConnectionAdapter_AccidentalDisconnect (object sender, EventArgs e)
		{
			_accidentallyDisconnected = _connectionAdapter.AccidentallyDisconnected;
		}

		/// <summary>
		/// Re-reads the adapter on any state change, not only on disconnects, so the cached value
		/// follows whatever the adapter reports after reconnecting.
		/// </summary>
		private void ConnectionAdapter_ConnectionStateChanged (object sender, ConnectionEventArgs e)
		{
			_accidentallyDisconnected = _connectionAdapter.AccidentallyDisconnected;
		}
		
		protected override void CleanupConditions ()
		{
			if (_connectionAdapter != null) 
			{
				_connectionAdapter.AccidentalDisconnect -= ConnectionAdapter_AccidentalDisconnect;
				_connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
			}
		}
	}
}
