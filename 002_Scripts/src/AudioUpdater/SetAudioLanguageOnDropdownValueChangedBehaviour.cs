/*
 * Writes the dropdown's selected language into an audio language provider whenever the selection
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AudioUpdater
{
    public class SetAudioLanguageOnDropdownValueChangedBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private Dropdown _dropDown;

        private ForceBandAudioLanguageProviderBehaviour _audioLanguageProvider;

        /// <summary>
        /// This must be assigned from outside; until it is, selection changes are ignored.
        /// </summary>
        public ForceBandAudioLanguageProviderBehaviour AudioLanguageProvider { set { _audioLanguageProvider = value; } }

        private void Awake()
        {
            _dropDown.onValueChanged.AddListener(HandleValueChanged);
        }

        private void HandleValueChanged(int index)
        {
            if (_audioLanguageProvider != null)
            {
                // The dropdown index is shifted by one to get the enum value, so index 0 becomes
                // value 1 and index 3 becomes value 4.
                _audioLanguageProvider.AudioLanguage = (Sytavan.AudioLanguage)(index + 1);
                Debug.Log("SetAudioLanguageOnDropdownValueChangedBehaviour + Audio language set to new value: " + _audioLanguageProvider.AudioLanguage);
            }
        }

        private void OnDestroy()
        {
            if (_dropDown != null)
            {
                // The null check covers the case where the dropdown object was destroyed first.
                _dropDown.onValueChanged.RemoveListener(HandleValueChanged);
            }
        }
    }
}
