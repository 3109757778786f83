/*
 * Supplies the conditions framework with a USBStateReportedActiveCondition built from the battery
 * status provider singleton and the serialized expected USB state. The provider is looked up again
 * each time GetCondition runs.
 */
using ConditionsV2;
using UnityEngine;

namespace Connection.Behaviours {
    public class USBStateReportedActiveConditionBehaviour : AbstractActiveConditionBehaviour {
        [SerializeField]
        private ForceBandUSBState _expectedState;

        private IBatteryStatusProvider BatteryStatusProvider {
            get {
                return SingletonBehaviour<ForceBandBatteryStatusProviderBehaviour>.Instance;
            }
        }

        protected override IActiveCondition GetCondition() {
            return new USBStateReportedActiveCondition(BatteryStatusProvider, _expectedState);
        }
    }
}
