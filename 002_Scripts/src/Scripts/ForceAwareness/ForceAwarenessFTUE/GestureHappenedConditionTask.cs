/*
 * A condition that subscribes to a gesture reporter at init and returns true on every check after
 * the first Reported event. The flag is never reset, so once it is set it stays true.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ModulePresentationV2;
using Scripts.Gestures.Behaviours;

namespace Scripts.ForceAwareness.ForceAwarenessFTUE
{
	[Category("Sytavan Conditions")]
	public class GestureHappenedConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<AbstractGestureReporterBehaviour> _gestureReporter;
		bool _gestureReceived;

		protected override string OnInit()
		{
			_gestureReporter.value.Reported += GestureReporter_Reported;
			return string.Empty;
		}

		private void GestureReporter_Reported(object sender, System.EventArgs e)
		{
			_gestureReceived = true;
		}

		protected override bool OnCheck()
		{
			return _gestureReceived;
		}
	}
}
