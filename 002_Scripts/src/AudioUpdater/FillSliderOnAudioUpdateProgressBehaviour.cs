/*
 * Drives a UI slider from the singleton audio updater adapter's advanced progress events.
 * Depending on an inspector flag, it shows either overall progress or the progress of the file
 * currently uploading. It subscribes in Awake and unsubscribes in OnDestroy, but only if the
 * adapter was fetched.
 */
using System;
using Attributes;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Sytavan;

namespace AudioUpdater
{
    public class FillSliderOnAudioUpdateProgressBehaviour : MonoBehaviour
    {
        [Require, SerializeField]
        private Slider _slider;

        [SerializeField]
        private bool _perFileProgress;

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
            // The slider starts empty so no stale value shows before the first event arrives.
            _slider.value = 0;
        }

        private void AudioUpdaterAdapter_AdvancedProgressUpdated(object sender, AudioAdvancedProgressUpdatedEventArgs e)
        {
            if (_perFileProgress)
            {
                Debug.Log("FillSliderOnAudioUpdateProgressBehaviour.AudioUpdaterAdapter_AdvancedProgressUpdated - Current file progress = " + e.CurrentProgress);
                // A per-file value of 0 on any file after the first is shown as a full bar. File 3
                // at 0 displays 1, while file 1 at 0 displays 0.
                if (e.CurrentProgress > 0 || e.CurrentFile == 1)
                {
                    _slider.value = e.CurrentProgress;
                }
                else
                {
                    _slider.value = 1f;
                }
            }
            else
            {
                Debug.Log("FillSliderOnAudioUpdateProgressBehaviour.AudioUpdaterAdapter_AdvancedProgressUpdated - Overall file progress = " + e.Progress);
                _slider.value = e.Progress;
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
