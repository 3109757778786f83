/*
 * When the base condition behaviour asks for its condition, builds a
 * SystemModeChangedActiveCondition from the system mode change adapter singleton and the
 * serialized expected mode.
 */
using Attributes;
using ConditionsV2;
using static Sytavan.ForceBandToy;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class SystemModeChangedActiveConditionBehaviour : AbstractActiveConditionBehaviour {
        [SerializeField, Require]
        private SystemMode _expectedMode;

        protected override IActiveCondition GetCondition() {
            return new SystemModeChangedActiveCondition(SingletonBehaviour<ForceBandSystemModeChangeAdapterBehaviour>.Instance, _expectedMode);
        }
    }
}
