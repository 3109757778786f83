/*
 * Requests the battery state from the battery status provider singleton whenever any configured
 * active condition is met, and keeps the provider after its first lookup.
 */
using ConditionsV2;
using UnityEngine;

namespace Connection.Behaviours {
    public class RequestBatteryStatusOnConditionBehaviour : MonoBehaviour {
        /// <summary>
        /// Each element is subscribed in Awake and detached in OnDestroy.
        /// </summary>
        [SerializeField]
        private AbstractActiveConditionBehaviour[] _conditions;

        private IBatteryStatusProvider _batteryStatusProvider;
        /// <summary>
        /// Looked up on the first Met and then cached; a null Instance is retried on the next read.
        /// </summary>
        private IBatteryStatusProvider BatteryStatusProvider {
            get {
                if(_batteryStatusProvider == null) {
                    _batteryStatusProvider = ForceBandBatteryStatusProviderBehaviour.Instance;
                }
                return _batteryStatusProvider;
            }
        }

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
                // Skips conditions already destroyed, which compare equal to null.
                if(_conditions[i] != null) {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
