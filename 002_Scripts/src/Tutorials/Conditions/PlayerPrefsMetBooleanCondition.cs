/*
 * Condition met when a stored boolean preference equals an expected value, with a chosen fallback
 * used when the key is absent.
 */
using ConditionsV2;
using Settings;
using UnityEngine;

namespace Tutorials.Conditions {
    public class PlayerPrefsMetBooleanCondition : AbstractCondition {

        private IPlayerPrefsAdapter _prefsAdapter;
        private string _key;
        private bool _defaultValue;
        private bool _expectedValue;

        public PlayerPrefsMetBooleanCondition(IPlayerPrefsAdapter prefsAdapter, string key, bool defaultValue, bool expectedValue) {
            _prefsAdapter = prefsAdapter;
            _key = key;
            _defaultValue = defaultValue;
            _expectedValue = expectedValue;
        }
     

        public override bool IsMet {
            get {
                Debug.Log("PlayerPrefsMetBooleanCondition + Is met: " + (_prefsAdapter.GetBool(_key, _defaultValue) == _expectedValue));
                // For example, with the key unset, a fallback of false and an expected value of
                // false, the condition is met; with an expected value of true it is not.
                return _prefsAdapter.GetBool(_key, _defaultValue) == _expectedValue;
            }
        }


        protected override void CleanupConditions() {
        }
    }
}
