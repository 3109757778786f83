/*
 * Writes a key's translation into the sibling Text through a Localizer that uses the I2 strategy.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using Scripts.LocalizationScripts.Localization;

namespace Scripts.LocalizationScripts.Localization.IxdenoBehaviours
{
    [RequireComponent(typeof(Text))]
    public class I2SetLocalizedTextBehaviour : MonoBehaviour
    {
        private Text _textComponent;
        private Localizer _localizer;

        private void Awake()
        {
            _textComponent = GetComponent<Text>();
            _localizer = new Localizer();
            _localizer.Strategy = new I2LocalizationPluginStrategy();

        }

        /// <summary>
        /// Awake must have run first. Whatever Localize returns is written, even an empty result,
        /// unlike LabelLocalizerBehavior.
        /// </summary>
        public void SetKey(string key)
        {
            _textComponent.text = _localizer.Localize(key);
        }


    }
}
