/*
 * Unlocks play modes on the play mode change adapter singleton each time any of the listed
 * conditions is met. Handlers are attached to every condition in Awake and detached in OnDestroy,
 * skipping entries already null. The adapter is looked up on each access instead of being cached.
 */
using Attributes;
using ConditionsV2;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class UnlockPlayModesOnConditionBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        private IPlayModeChangeAdapter PlayModeChangeAdapter {
            get {
                return SingletonBehaviour<ForceBandPlayModeChangeAdapterBehaviour>.Instance;
            }
        }

        private void Awake() {
            for(int i = 0; i < _conditions.Length; i++) {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e) {
            PlayModeChangeAdapter.UnlockPlayModes();
        }

        private void OnDestroy() {
            for (int i = 0; i < _conditions.Length; i++) {
                if (_conditions[i] != null) {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
