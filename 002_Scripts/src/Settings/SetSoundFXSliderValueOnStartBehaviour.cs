/*
 * On Start, sets a slider to the stored sound effects volume, clamped into the slider's min–max
 * range. The voice-over volume is not read here.
 */
using Attributes;
using Scripts.Settings.Persistence;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetSoundFXSliderValueOnStartBehaviour : MonoBehaviour
    {
        [SerializeField, Require] Slider _slider;
        [SerializeField, Require] SoundSettingsDependencyBehaviour _settingsDependencyProvider;

        void Start()
        {
            _slider.value = Mathf.Clamp(_settingsDependencyProvider.GetSoundFxVolume(), _slider.minValue, _slider.maxValue);
        }
    }
}
