/*
 * Restarts listening on the button press adapter singleton whenever any of the listed conditions
 * is met. The adapter is looked up on every access rather than cached. Condition subscriptions are
 * held from Awake until OnDestroy.
 */
using Attributes;
using UnityEngine;
using ConditionsV2;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StartButtonPressListeningOnConditionBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        private IButtonPressAdapter ButtonPressAdapter {
            get {
                return SingletonBehaviour<ForceBandButtonPressAdapterBehaviour>.Instance;
            }
        }

        private void Awake() {
            for (int i = 0; i < _conditions.Length; i++) {
                _conditions[i].Met += OnConditionMet;
            }
        }

        /// <summary>
        /// StopListening is called before StartListening. Every met event therefore issues the same
        /// stop-then-start sequence, whatever the adapter's current state.
        /// </summary>
        private void OnConditionMet(object sender, ConditionMetEventArgs conditionMetEventArgs) {
            ButtonPressAdapter.StopListening();
            ButtonPressAdapter.StartListening();
        }

        private void OnDestroy() {
            for (int i = 0; i < _conditions.Length; i++) {
                if(_conditions[i] != null) {
                    _conditions[i].Met -= OnConditionMet;
                }
            }
        }

    }
}
