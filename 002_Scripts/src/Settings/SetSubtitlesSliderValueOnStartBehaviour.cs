/*
 * On Start, moves a slider used as a subtitle switch to its maximum when subtitles are stored as
 * shown and to its minimum otherwise.
 */
using Attributes;
using Scripts.Settings.Persistence;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetSubtitlesSliderValueOnStartBehaviour : MonoBehaviour
    {
        [Require, SerializeField] Slider _slider;
        [Require, SerializeField] SoundSettingsDependencyBehaviour _settingsDependencyProvider;

        void Start()
        {
            _slider.value = _settingsDependencyProvider.GetSubtitlesShown() ? _slider.maxValue : _slider.minValue;
        }
    }
}
