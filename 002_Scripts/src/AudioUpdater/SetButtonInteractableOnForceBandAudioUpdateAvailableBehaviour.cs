/*
 * Keeps an audio update button disabled until the device reports its audio info, then enables it
 * when an update applies.
 */
using Sytavan;
using UnityEngine;
using UnityEngine.UI;

namespace AudioUpdater
{
    public class SetButtonInteractableOnForceBandAudioUpdateAvailableBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private Button _button;

        private IAudioUpdaterAdapter _audioUpdaterAdapter;

        private IAudioUpdaterAdapter AudioUpdaterAdapter
        {
            get
            {
                if (_audioUpdaterAdapter == null)
                {
                    _audioUpdaterAdapter = SingletonBehaviour<ForceBandAudioUpdaterAdapterBehaviour>.Instance;
                }
                return _audioUpdaterAdapter;
            }
        }

        private void Awake()
        {
            _button.interactable = false;

            // This handler is only ever attached, never removed, before OnDestroy.
            AudioUpdaterAdapter.AudioInfoReceived += AudioUpdaterAdapter_AudioInfoReceived;
        }

        private void AudioUpdaterAdapter_AudioInfoReceived(object sender, AudioInfoReceivedEventArgs e)
        {
            // The reported language is converted to the enum with ENGLISH passed as the default.
            AudioLanguage language = e.Language.ToEnum(AudioLanguage.ENGLISH, true);
            // For example, revision 12 with FRENCH counts as available, revision 13 with FRENCH
            // does not, and ENGLISH, ITALIAN or JAPANESE never count.
            bool audioUpdateAvailableForLanguage =
                e.Revision <= 12 &&
                (
                    language == AudioLanguage.FRENCH ||
                    language == AudioLanguage.GERMAN ||
                    language == AudioLanguage.SPANISH ||
                    language == AudioLanguage.SIMPLIFIED_CHINESE ||
                    language == AudioLanguage.KOREAN
                );

            // When the device's audio is incomplete, the button is always enabled. When it is
            // complete, the button is enabled only if the revision and language test above passes.
            _button.interactable = !e.Complete || audioUpdateAvailableForLanguage;
        }

        private void OnDestroy()
        {
            // The handler is removed only if the adapter was resolved in Awake.
            if (_audioUpdaterAdapter != null)
            {
                _audioUpdaterAdapter.AudioInfoReceived -= AudioUpdaterAdapter_AudioInfoReceived;
            }
        }
    }
}
