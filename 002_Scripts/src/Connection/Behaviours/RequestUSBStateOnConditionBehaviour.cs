/*
 * Asks the battery status provider singleton for the USB state each time any configured active
 * condition is met. It subscribes in Awake and detaches in OnDestroy.
 */
using ConditionsV2;
using UnityEngine;

namespace Connection.Behaviours {
    public class RequestUSBStateOnConditionBehaviour : MonoBehaviour {
        [Attributes.Require, SerializeField]
        private AbstractActiveConditionBehaviour[] _conditions;

        private IBatteryStatusProvider BatteryStatusProvider { get { return ForceBandBatteryStatusProviderBehaviour.Instance; } }

        private void Awake() {
            for(int i = 0; i < _conditions.Length; i++) {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e) {
            BatteryStatusProvider.RequestUSBState();
        }

        private void OnDestroy() {
            for(int i = 0; i < _conditions.Length; i++) {
                // Conditions destroyed first compare equal to null and are skipped.
                if(_conditions[i] != null) {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
