/*
 * Builds a boolean preference condition from a settings storage component. It passes that
 * component as the adapter, its default key as the key, and its current default value as the
 * fallback. The condition is met when the stored flag equals the expected value set in the
 * Inspector.
 */
using ConditionsV2;
using Tutorials.Conditions;
using UnityEngine;

namespace Tutorials.Conditions {
    public class PlayerPrefsBooleanConditionBehaviour : AbstractPassiveConditionBehaviour<PlayerPrefsMetBooleanCondition> {
        [SerializeField] private Settings.AbstractSettingsStorageBehaviour _playerPrefsAdapter;
        [SerializeField] private bool _expectedValue;

        /// <summary>
        /// DefaultValue is read once here, so the fallback is fixed when the condition is built,
        /// not when it is checked.
        /// </summary>
        protected override ICondition GetCondition() {
            return new PlayerPrefsMetBooleanCondition(
                _playerPrefsAdapter,
                _playerPrefsAdapter.DefaultKey,
                _playerPrefsAdapter.DefaultValue,
                _expectedValue);
        }

        private void LogPlayerPrefMet(string defaultKey, PlayerPrefsMetBooleanCondition condition) {
            if (_playerPrefsAdapter.DefaultKey == defaultKey) {
                UnityEngine.Debug.Log("PlayerPrefsBooleanConditionBehaviour + Key: " + defaultKey + " IsMet: " + condition.IsMet);
                UnityEngine.Debug.Log("PlayerPrefsBooleanConditionBehaviour + Condition: " + defaultKey + " Value: " + _playerPrefsAdapter.GetBool(_playerPrefsAdapter.DefaultKey));
            }
        }
    }
}
