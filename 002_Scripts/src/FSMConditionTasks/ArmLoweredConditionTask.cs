/*
 * A NodeCanvas condition that turns true once after the assigned monitor raises Reported. OnInit
 * subscribes, and each Reported event sets a latch. The next OnCheck returns true, clears the
 * latch and unsubscribes, logging each step.
 */
using NodeCanvas.Framework;
using FSMTasks;
using Scripts.Connection;
using ParadoxNotion.Design;
using UnityEngine;

namespace FSMConditionTasks
{
	[Category("Sytavan Conditions")]
	public class ArmLoweredConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<ModulePresentationV2.AbstractMonitorBehaviour> _armLoweredMonitor;
		private bool _armLowered;
		private bool _registered;

		protected override string OnInit()
		{
			RegisterEvent();
			return null;
		}

		void Value_OnReported(object sender, System.EventArgs e)
		{
			Debug.Log("ArmLowered ==> OnReported triggered, setting _armLowered to TRUE");
			_armLowered = true;
		}

		protected override bool OnCheck()
		{
			if (!_registered)
			{
				// A check that consumed a report has unsubscribed, so the next check subscribes
				// again here and returns false until a new report arrives.
				RegisterEvent();
			}
			bool tempValue = _armLowered;
			Debug.Log("ArmLowered ==> setting tempValue to " + _armLowered);
			if (tempValue)
			{
				_armLowered = false;
				UnregisterEvent();
			}
			Debug.Log("ArmLowered ==> OnCheck Returning " + tempValue);
			return tempValue;
		}

		public void RegisterEvent()
		{
			Debug.Log("ArmLowered ==> registering for event");
			_armLoweredMonitor.value.Reported += Value_OnReported;
			_armLowered = false;
			_registered = true;
		}

		public void UnregisterEvent()
		{
			_armLoweredMonitor.value.Reported -= Value_OnReported;
			_armLowered = false;
			_registered = false;
		}
	}
}
