/*
 * Drives both the sound effects and voice-over volumes from one slider: each change is clamped to
 * 0..1 and written to both through the sound settings provider.
 */
using Attributes;
using Scripts.Settings.Persistence;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetSoundFXVolumeOnSliderValueChangedBehaviour : MonoBehaviour
    {
        [SerializeField, Require] Slider _slider;
        [SerializeField, Require] SoundSettingsDependencyBehaviour _soundSettingsDependencyProvider;

        void Awake()
        {
            _slider.onValueChanged.AddListener(SliderChanged);
        }

        void SliderChanged(float newValue)
        {
			// Both setters receive the same clamped value, so the two volumes stay equal as long
			// as only this slider changes them.
			_soundSettingsDependencyProvider.SetSoundFxVolume(Mathf.Clamp01(newValue));
			_soundSettingsDependencyProvider.SetVoiceOverVolume(Mathf.Clamp01(newValue));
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
