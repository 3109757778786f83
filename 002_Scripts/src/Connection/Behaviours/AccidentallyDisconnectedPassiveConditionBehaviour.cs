/*
 * Passive-condition behaviour that creates an AccidentallyDisconnectedPassiveCondition from the
 * connection adapter singleton. The singleton is looked up on every read instead of being cached.
 */
using Condition.Behaviours;
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;

namespace Connection.Behaviours
{
	public class AccidentallyDisconnectedPassiveConditionBehaviour : AbstractPassiveConditionBehaviour
	{
		private IConnectionAdapter ConnectionAdapter {
			get {
				return SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
			}
		}
		protected override ICondition GetCondition ()
		{
			return new AccidentallyDisconnectedPassiveCondition(ConnectionAdapter);
		}
	}
}
