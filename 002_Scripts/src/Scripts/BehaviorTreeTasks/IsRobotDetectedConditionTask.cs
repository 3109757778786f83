/*
 * Holds only an empty constructor and derives from no task type.
 */
namespace Scripts.BehaviorTreeTasks
{
	public class IsRobotDetectedConditionTask
	{
		public IsRobotDetectedConditionTask ()
		{
		}
	}
}
