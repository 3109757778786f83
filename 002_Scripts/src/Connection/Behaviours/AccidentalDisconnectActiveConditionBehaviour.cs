/*
 * Creates an AccidentalDisconnectActiveCondition bound to the connection adapter singleton, using
 * the default resolution code of 0.
 */
using Connection.Behaviours;
using ConditionsV2;
using Scripts.Connection.Behaviours;

namespace Connection.Behaviours
{
	public class AccidentalDisconnectActiveConditionBehaviour : AbstractActiveConditionBehaviour<AccidentalDisconnectActiveCondition>
	{
		protected override IActiveCondition GetCondition()
		{
			return new AccidentalDisconnectActiveCondition(SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance);
		}
	}
}
