/*
 * Fills a UI dropdown on Awake with display labels for audio languages. It walks the enum's
 * integer values from ENGLISH to KOREAN inclusive and replaces whatever options the dropdown
 * already had.
 */
using Sytavan;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AudioUpdater
{
    public class PopulateDropDownTextWithAudioLanguagesOnAwakeBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private Dropdown _dropDown;

        private void Awake()
        {
            List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();

            // Each option's index equals i minus the integer value of ENGLISH, so the list follows
            // the enum's numeric order. Any value in that range without a case below is shown as
            // UNKNOWN.
            for (int i = (int)AudioLanguage.ENGLISH; i <= (int)AudioLanguage.KOREAN; i++)
            {
                string optionText = AudioLanguageToString((AudioLanguage)i);
                Dropdown.OptionData optionData = new Dropdown.OptionData(optionText);
                options.Add(optionData);
            }

            _dropDown.ClearOptions();
            _dropDown.AddOptions(options);
        }

        /// <summary>
        /// Returns each language's name written in that language. UNKNOWN and any unlisted value
        /// fall through to the default label.
        /// </summary>
        public string AudioLanguageToString (AudioLanguage language)
        {
            switch (language)
            {
                case AudioLanguage.ENGLISH:
                    return "ENGLISH";
                case AudioLanguage.FRENCH:
                    return "FRANÇAIS";
                case AudioLanguage.ITALIAN:
                    return "ITALIANO";
                case AudioLanguage.GERMAN:
                    return "DEUTSCH";
                case AudioLanguage.SPANISH:
                    return "ESPAÑOL";
                case AudioLanguage.JAPANESE:
                    return "日本語";
                case AudioLanguage.SIMPLIFIED_CHINESE:
                    return "中文（简体）";
                case AudioLanguage.KOREAN:
                    return "한국어";
                case AudioLanguage.UNKNOWN:
                default:
                    return "UNKNOWN";
            }
        }
    }
}
