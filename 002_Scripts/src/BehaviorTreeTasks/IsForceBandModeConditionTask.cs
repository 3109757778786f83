/*
 * Compares the current mode of the system-mode adapter singleton with an expected mode. One
 * reserved expected value matches any mode.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Connection.Behaviours;
using Sytavan;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions")]
	public class IsForceBandModeConditionTask : ConditionTask
	{
		public ForceBandToy.SystemMode          _expectedMode;

		private ForceBandSystemModeChangeAdapterBehaviour 	_forceBandSystemModeChangeAdapter;

		protected override string info
		{
			get {
				return "Is force band condition task";
			}
		}
		protected override bool OnCheck ()
		{
			if (!_forceBandSystemModeChangeAdapter) 
			{
				_forceBandSystemModeChangeAdapter = SingletonBehaviour<ForceBandSystemModeChangeAdapterBehaviour>.Instance;
			}

			// If the expected mode equals byte.MaxValue cast to the enum, the check returns true
			// before the current mode is read, so that value works as a wildcard.
			if (_expectedMode == (ForceBandToy.SystemMode)System.Byte.MaxValue) 
			{
				return true;
			}

			return _expectedMode == _forceBandSystemModeChangeAdapter.CurrentSystemMode;
		}
	}
}
