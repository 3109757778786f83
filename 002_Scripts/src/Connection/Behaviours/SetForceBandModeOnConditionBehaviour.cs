/*
 * Sets the ForceBand toy to a configured system mode whenever any of the listed conditions reports
 * it was met. Subscriptions are made in Awake and removed in OnDestroy. Each met event is logged.
 * The mode is only written while the connection adapter reports Connected and a toy object exists;
 * otherwise the event is dropped.
 */
using Attributes;
using ConditionsV2;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class SetForceBandModeOnConditionBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private AbstractActiveConditionBehaviour[] _conditions;
        [SerializeField]
        private Sytavan.ForceBandToy.SystemMode _modeToSet;

        private Scripts.Connection.IConnectionAdapter _connectionAdapter;
        private Scripts.Connection.IConnectionAdapter ConnectionAdapter {
            get {
                if (_connectionAdapter == null) {
                    _connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        /// <summary>
        /// Every array entry must be non-null here, while OnDestroy skips null entries.
        /// </summary>
        private void Awake() {
            for (int i = 0; i < _conditions.Length; i++) {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e) {
            Debug.Log("SetForceBandModeOnConditionBehaviour + Condition met");
            // If either check fails, the mode is not set and is not retried later. A condition met
            // before connecting therefore has no effect on the toy.
            if (ConnectionAdapter.ForceBandToy != null && ConnectionAdapter.ConnectionState == Scripts.Connection.ConnectionState.Connected) {
                ConnectionAdapter.ForceBandToy.Mode = _modeToSet;
            }
        }

        private void OnDestroy() {
            for (int i = 0; i < _conditions.Length; i++) {
                if(_conditions[i] != null) {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
