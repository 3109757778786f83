/*
 * Asks the connection adapter singleton to reconnect each time any of the configured active
 * conditions is met, and logs each attempt.
 */
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;

namespace Connection.Behaviours {
    public class ReconnectForceBandOnConditionBehaviour : MonoBehaviour {
        [SerializeField, Attributes.Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        /// <summary>
        /// Looked up on every read, so each reconnect uses the singleton current at that time.
        /// </summary>
        private IConnectionAdapter ConnectionAdapter { get { return AbstractConnectionAdapterBehaviour.Instance; } }

        private void Awake() {
            for(int i = 0; i < _conditions.Length; i++) {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e) {
            Debug.Log("ReconnectForceBandOnConditionBehaviour + Reconnecting");
            ConnectionAdapter.Reconnect();
        }

        private void OnDestroy() {
            for(int i = 0; i < _conditions.Length; i++) {
                // Conditions already destroyed compare equal to null and are skipped when
                // unsubscribing.
                if(_conditions[i] != null) {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
