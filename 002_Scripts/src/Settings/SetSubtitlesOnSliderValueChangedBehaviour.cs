/*
 * Treats a slider as an on/off switch for subtitles and stores the choice through the sound
 * settings provider on each change.
 */
using Attributes;
using Scripts.Settings.Persistence;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetSubtitlesOnSliderValueChangedBehaviour : MonoBehaviour
    {
        [Require, SerializeField] Slider _slider;
        [Require, SerializeField] SoundSettingsDependencyBehaviour _soundSettingsDependencyProvider;

        void Awake()
        {
            _slider.onValueChanged.AddListener(SliderChanged);
        }

        void SliderChanged(float sliderValue)
        {
            // The threshold is the middle of the slider's range. With a min of 0 and a max of 1
            // the midpoint is 0.5, so a value of 1 shows subtitles while 0 or exactly 0.5 hides
            // them.
            var sliderMidPoint = (_slider.minValue + _slider.maxValue) * 0.5f;
            var shouldShowSubtitles = sliderValue > sliderMidPoint ? true : false;
            _soundSettingsDependencyProvider.SetSubtitlesShown(shouldShowSubtitles);
        }

        void OnDestroy()
        {
            if (_slider != null)
            {
                _slider.onValueChanged.RemoveListener(SliderChanged);
            }
        }
    }
}
