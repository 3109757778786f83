/*
 * A one-shot condition on the holocron reporter. Reported sets a latch, and OnCheck returns true
 * once, clears the latch and unsubscribes. The following check subscribes again.
 */
using NodeCanvas.Framework;
using FSMTasks;
using Scripts.Connection;
using ParadoxNotion.Design;

namespace FSMConditionTasks
{
	[Category("Sytavan Conditions")]
	public class HolocronGrabbedConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<ModulePresentationV2.AbstractMonitorBehaviour> _holocronGrabbedReporter;
		private bool _grabbed;
		private bool _registered;

		protected override string OnInit()
		{
			RegisterEvent();
			return null;
		}

		void ForceAwareness_GrabbedItem(object sender, System.EventArgs e)
		{
			_grabbed = true;
		}

		protected override bool OnCheck()
		{
			if (!_registered)
			{
				RegisterEvent();
			}
			bool tempValue = _grabbed;
			if (tempValue)
			{
				_grabbed = false;
				UnregisterEvent();
			}
			return tempValue;
		}

		public void RegisterEvent()
		{
			// Subscribing leaves _grabbed as it is. It is already false after a consumed check,
			// because OnCheck clears it before unsubscribing.
			_holocronGrabbedReporter.value.Reported += ForceAwareness_GrabbedItem;
			_registered = true;
		}

		public void UnregisterEvent()
		{
			_holocronGrabbedReporter.value.Reported -= ForceAwareness_GrabbedItem;
			_registered = false;
		}
	}
}
