/*
 * Returns the authentication flag of the account singleton, read fresh on every check with nothing
 * cached.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
	[Category ("Sytavan Conditions")]
	public class IsAuthenticatedWithSytavanAccountConditionTask : ConditionTask
	{
		protected override bool OnCheck ()
		{
			return SingletonBehaviour<SytavanAuth>.Instance.IsAuthenticated;
		}
	}
}
