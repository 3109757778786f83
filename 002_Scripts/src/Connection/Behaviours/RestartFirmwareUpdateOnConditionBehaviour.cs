/*
 * Restarts the firmware update through the firmware updater singleton each time any configured
 * active condition is met, and logs the restart.
 */
using ConditionsV2;
using Firmware;
using UnityEngine;

namespace Connection.Behaviours {
    public class RestartFirmwareUpdateOnConditionBehaviour : MonoBehaviour {
        [Attributes.Require, SerializeField]
        private AbstractActiveConditionBehaviour[] _conditions;

        /// <summary>
        /// Looked up on every read rather than cached.
        /// </summary>
        private IFirmwareUpdater FirmwareUpdater { get { return ForceBandFirmwareUpdaterBehaviour.Instance; } }

        private void Awake() {
            for(int i = 0; i < _conditions.Length; i++) {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e) {
            Debug.Log("RestartFirmwareUpdateOnConditionBehaviour + Condition met, restarting firmware update");
            FirmwareUpdater.StartFirmwareUpdate();
        }

        private void OnDestroy() {
            for(int i = 0; i < _conditions.Length; i++) {
                // Destroyed conditions compare equal to null and are skipped when unsubscribing.
                if(_conditions[i] != null) {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
