/*
 * Waits for the Reported event of a monitor from the blackboard, then succeeds. The handler is
 * added on each execute and removed when the task stops.
 */
using System;
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviourTreeTasks
{
	[Category("Sytavan Tasks")]
	public class MonitorReportedActionTask : ActionTask
	{
		[RequiredField]
		public BBParameter<AbstractMonitorBehaviour> Monitor;

		protected override void OnExecute ()
		{
			Monitor.value.Reported += Monitor_Reported;
			base.OnExecute ();
		}

		void Monitor_Reported (object sender, EventArgs e)
		{
			EndAction (true);
		}

		protected override void OnStop ()
		{
			Monitor.value.Reported -= Monitor_Reported;
			base.OnStop ();
		}
	}
}
