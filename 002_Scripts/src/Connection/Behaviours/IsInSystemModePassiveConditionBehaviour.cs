/*
 * Supplies a passive condition that tests the inspector-assigned system mode change adapter
 * behaviour against an expected system mode, building a new condition on each call.
 */
using ConditionsV2;
using ModulePresentationV2;
using static Sytavan.ForceBandToy;
using UnityEngine;

namespace Connection.Behaviours {
    public class IsInSystemModePassiveConditionBehaviour : AbstractPassiveConditionBehaviour {
        [Attributes.Require, SerializeField]
        private ForceBandSystemModeChangeAdapterBehaviour _systemModeChangeAdapter;

        [SerializeField]
        private SystemMode _expectedMode;

        protected override ICondition GetCondition() {
            return new IsInSystemModePassiveCondition(_systemModeChangeAdapter, _expectedMode);
        }
    }
}
