/*
 * A one-shot condition like the arm-lowered check, without logging and driven by its own monitor.
 * A Reported event sets the latch. The next OnCheck returns true once and unsubscribes, and the
 * check after that subscribes again.
 */
using NodeCanvas.Framework;
using FSMTasks;
using Scripts.Connection;
using ParadoxNotion.Design;

namespace FSMConditionTasks
{
	[Category("Sytavan Conditions")]
	public class ArmRaisedConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<ModulePresentationV2.AbstractMonitorBehaviour> _armRaisedMonitor;
		private bool _armRaised;
		private bool _registered;

		protected override string OnInit()
		{
			RegisterEvent();
			return null;
		}

		void Value_OnReported(object sender, System.EventArgs e)
		{
			_armRaised = true;
		}

		protected override bool OnCheck()
		{
			if (!_registered)
			{
				RegisterEvent();
			}
			bool tempValue = _armRaised;
			if (tempValue)
			{
				_armRaised = false;
				UnregisterEvent();
			}
			return tempValue;
		}

		public void RegisterEvent()
		{
			_armRaisedMonitor.value.Reported += Value_OnReported;
			// Subscribing clears the latch, so a true value from an earlier subscription never
			// carries over into the new one.
			_armRaised = false;
			_registered = true;
		}

		public void UnregisterEvent()
		{
			_armRaisedMonitor.value.Reported -= Value_OnReported;
			_armRaised = false;
			_registered = false;
		}
	}
}
