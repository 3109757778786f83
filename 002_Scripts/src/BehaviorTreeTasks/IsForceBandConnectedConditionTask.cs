/*
 * Compares the current state of the connection adapter singleton with the expected state each time
 * it is checked.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions")]
	public class IsForceBandConnectedConditionTask : ConditionTask
	{
		public ConnectionState _expectedState;

		private AbstractConnectionAdapterBehaviour _forceBandConnectionAdapter;

		protected override string info
		{
			get 
			{
				return "Is force band condition task";
			}
		}

		protected override bool OnCheck ()
		{
			// Unity's object truth test also treats a destroyed adapter as missing, so the
			// singleton is fetched again once the old one is gone.
			if (!_forceBandConnectionAdapter) 
			{
				_forceBandConnectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
			}
			return _expectedState == _forceBandConnectionAdapter.ConnectionState;
		}
	}
}
