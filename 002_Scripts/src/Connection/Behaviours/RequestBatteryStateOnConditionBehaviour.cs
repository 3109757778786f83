/*
 * Asks the battery status provider singleton for the battery state each time any configured active
 * condition is met. The provider is looked up again on every request.
 */
using ConditionsV2;
using UnityEngine;

namespace Connection.Behaviours {
    public class RequestBatteryStateOnConditionBehaviour : MonoBehaviour {
        [SerializeField, Attributes.Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        private IBatteryStatusProvider BatteryStatusProvider { get { return ForceBandBatteryStatusProviderBehaviour.Instance; } }

        private void Awake() {
            for(int i = 0; i < _conditions.Length; i++) {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e) {
            BatteryStatusProvider.RequestBatteryState();
        }

        private void OnDestroy() {
            for(int i = 0; i < _conditions.Length; i++) {
                // Destroyed conditions compare equal to null and are skipped when detaching.
                if(_conditions[i] != null) {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
