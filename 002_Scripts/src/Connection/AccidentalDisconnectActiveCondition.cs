/*
 * Active condition that runs its base Evaluate each time the connection adapter raises
 * AccidentalDisconnect. The handler is attached in the constructor and detached in
 * CleanupConditions.
 */
using System;
using ConditionsV2;
using Scripts.Connection;
using UnityEngine;

namespace Connection
{
	public class AccidentalDisconnectActiveCondition : AbstractActiveCondition
	{
		private IConnectionAdapter _connectionAdapter;
		
		public AccidentalDisconnectActiveCondition(IConnectionAdapter connectionAdapter, int resolutionCode = 0) : base(resolutionCode)
		{
			_connectionAdapter = connectionAdapter;
			
			_connectionAdapter.AccidentalDisconnect += ConnectionAdapter_AccidentalDisconnect;
		}

		private void ConnectionAdapter_AccidentalDisconnect (object sender, EventArgs e)
		{
			Debug.Log("AccidentalDisconnectActiveCondition + Accidental disconnect occurred ");
			
			// Re-evaluates on every accidental disconnect event, so repeated disconnects each
			// trigger a fresh evaluation.
			Evaluate();
		}
						
		protected override void CleanupConditions ()
		{
			if (_connectionAdapter != null) 
			{
				_connectionAdapter.AccidentalDisconnect -= ConnectionAdapter_AccidentalDisconnect;
			}
		}
	}
}
