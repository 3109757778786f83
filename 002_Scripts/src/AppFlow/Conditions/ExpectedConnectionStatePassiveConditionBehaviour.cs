/*
 * Supplies the passive-condition base with an ExpectedConnectionStatePassiveCondition, built from
 * the serialized tracker component and expected state. A fresh condition is created on every
 * GetCondition call.
 */
using ConditionsV2;
using UnityEngine;

namespace AppFlow.Conditions
{
	public class ExpectedConnectionStatePassiveConditionBehaviour : AbstractPassiveConditionBehaviour<ExpectedConnectionStatePassiveCondition>
	{
		[SerializeField]
		AppFlow.Behaviours.ExpectedConnectionStateTrackerBehaviour _expectedConnectionStateTracker;

		[SerializeField]
		ExpectedConnectionState _expectedConnectionState;

		protected override ConditionsV2.ICondition GetCondition ()
		{
			return new ExpectedConnectionStatePassiveCondition(_expectedConnectionStateTracker, _expectedConnectionState);
		}
	}
}
