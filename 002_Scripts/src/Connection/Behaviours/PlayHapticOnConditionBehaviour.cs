/*
 * Plays a haptic pattern on the band through the app mode adapter singleton each time any of the
 * configured active conditions is met.
 */
using ConditionsV2;
using static Sytavan.ForceBandToy;
using UnityEngine;

namespace Connection.Behaviours {
    public class PlayHapticOnConditionBehaviour : MonoBehaviour {
        [SerializeField, Attributes.Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        [SerializeField]
        private HapticPatternType _hapticPattern;

        /// <summary>
        /// Passed unchanged to PlayHapticPattern together with _hapticPattern; as a ushort it stays
        /// within 0 to 65535.
        /// </summary>
        [SerializeField]
        private ushort _loopTimes;

        private IAppModeAdapter _appModeAdapter;
        /// <summary>
        /// Cached after the first non-null read of the singleton, which happens on the first Met
        /// and not in Awake.
        /// </summary>
        private IAppModeAdapter AppModeAdapter {
            get {
                if(_appModeAdapter == null) {
                    _appModeAdapter = ForceBandAppModeAdapterBehaviour.Instance;
                }
                return _appModeAdapter;
            }
        }

        private void Awake() {
            for(int i = 0; i < _conditions.Length; i++) {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e) {
            AppModeAdapter.PlayHapticPattern(_hapticPattern, _loopTimes);
        }

        private void OnDestroy() {
            for(int i = 0; i < _conditions.Length; i++) {
                // Conditions destroyed before this object compare equal to null and are skipped.
                if(_conditions[i] != null) {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
