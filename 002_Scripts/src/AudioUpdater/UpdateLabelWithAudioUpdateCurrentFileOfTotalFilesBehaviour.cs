/*
 * Shows upload progress as "current / total" files, driven by advanced progress events from the
 * audio updater singleton.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Sytavan;
using UnityEngine;
using UnityEngine.UI;

namespace AudioUpdater
{
    public class UpdateLabelWithAudioUpdateCurrentFileOfTotalFilesBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private Text _label;

        /// <summary>
        /// -1 differs from any real file count, so the first reported counts always register as a
        /// change.
        /// </summary>
        private int _currentFile = -1;
        private int _totalFiles = -1;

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
            AudioUpdaterAdapter.AdvancedProgressUpdated += AudioUpdaterAdapter_AdvancedProgressUpdated;
        }

        private void AudioUpdaterAdapter_AdvancedProgressUpdated(object sender, Sytavan.AudioAdvancedProgressUpdatedEventArgs e)
        {
            // Only a change in either count is processed, so repeated reports for the same file do
            // not rewrite the label.
            if (e.CurrentFile != _currentFile || e.TotalFiles != _totalFiles)
            {
                _currentFile = e.CurrentFile;
                _totalFiles = e.TotalFiles;

                // The cached counts update even when the label does not. 3 of 10 shows "3 / 10",
                // while 0 of 10 or 11 of 10 leave the previous text in place.
                if (_currentFile > 0 && _currentFile <= _totalFiles)
                {
                    _label.text = string.Format("{0} / {1}", e.CurrentFile, e.TotalFiles);
                }
            }
        }

        private void OnDestroy()
        {
            if (_audioUpdaterAdapter != null)
            {
                _audioUpdaterAdapter.AdvancedProgressUpdated -= AudioUpdaterAdapter_AdvancedProgressUpdated;
            }
        }
    }
}
