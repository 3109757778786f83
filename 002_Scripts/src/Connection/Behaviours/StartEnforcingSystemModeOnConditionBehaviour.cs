/*
 * Tells the assigned system mode enforcer to start enforcing when any listed condition is met.
 * Handlers are attached to each condition's Met event in Awake and removed in OnDestroy, where
 * entries that are already null are skipped. A repeated met event calls StartEnforcing again.
 */
using Attributes;
using ConditionsV2;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StartEnforcingSystemModeOnConditionBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private ForceBandSystemModeEnforcerBehaviour _systemModeEnforcer;
        [SerializeField, Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        private void Awake() {
            for (int i = 0; i < _conditions.Length; i++) {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e) {
            _systemModeEnforcer.StartEnforcing();
        }

        private void OnDestroy() {
            for(int i = 0; i < _conditions.Length; i++) {
                if(_conditions[i] != null) {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
