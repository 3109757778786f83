/*
 * Supplies the active-condition base with an ExpectedConnectionStateChangedCondition, built from
 * the serialized tracker component and the expected state to wait for. A new condition is made on
 * each call.
 */
using ConditionsV2;
using UnityEngine;

namespace AppFlow.Behaviours
{
	public class ExpectedConnectionStateChangedConditionBehaviour : AbstractActiveConditionBehaviour<AppFlow.Conditions.ExpectedConnectionStateChangedCondition>
	{
		[SerializeField]
		ExpectedConnectionStateTrackerBehaviour _expectedConnectionStateTracker;

		[SerializeField]
		ExpectedConnectionState _expectedConnectionState;

		protected override IActiveCondition GetCondition ()
		{
			return new AppFlow.Conditions.ExpectedConnectionStateChangedCondition(_expectedConnectionStateTracker, _expectedConnectionState);
		}
	}
}
