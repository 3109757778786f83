/*
 * Returns the driving flag of the velocity driver supplied through the blackboard.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Drive;

namespace Scripts.BehaviorTreeTasks
{
	[Category("Sytavan Conditions")]
	public class IsDrivingConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<VelocityDriverBehaviour> _velocityDriver;

		protected override bool OnCheck ()
		{
			return _velocityDriver.value.IsDriving;
		}
	}
}
