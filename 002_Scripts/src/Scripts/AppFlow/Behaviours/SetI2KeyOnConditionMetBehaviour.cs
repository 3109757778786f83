/*
 * Replaces a UI Text's content with the localized string for a serialized key when the assigned
 * active condition raises Met. The localizer is built in Start with an
 * I2LocalizationPluginStrategy, and the handler is removed on destroy.
 */
using ConditionsV2;
using Scripts.LocalizationScripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.AppFlow.Behaviours
{
    public class SetI2KeyOnConditionMetBehaviour : MonoBehaviour
    {
        [SerializeField]
        private AbstractActiveConditionBehaviour _condition;

        [SerializeField]
        private string _key;

        [SerializeField]
        private Text _textField;

        private Localizer _localizer;

        private void Start()
        {
            _condition.Met += Condition_Met;
            I2LocalizationPluginStrategy i2LocalizationPluginStrategy = new I2LocalizationPluginStrategy();
            _localizer = new Localizer();
            _localizer.Strategy = i2LocalizationPluginStrategy;
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            // The key is localized when Met arrives, so the text uses whichever language is active
            // at that moment.
            _textField.text = _localizer.Localize(_key);
        }

        private void OnDestroy()
        {
            if (_condition != null)
            {
                _condition.Met -= Condition_Met;
            }
        }
    }
}
