/*
 * Forwards each slider change to the sound settings provider as the music volume. The listener is
 * added in Awake and removed in OnDestroy.
 */
using Attributes;
using Scripts.Settings.Persistence;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetMusicVolumeOnSliderValueChangedBehaviour : MonoBehaviour
    {
        [SerializeField, Require] Slider _slider;
        [SerializeField, Require] SoundSettingsDependencyBehaviour _settingsDependencyProvider;

        void Awake()
        {
            _slider.onValueChanged.AddListener(SliderValueChanged);
        }

        void SliderValueChanged(float newValue)
        {
            // Clamp01 keeps the volume within 0..1 whatever the slider's range is; for example,
            // 1.5 becomes 1.
            _settingsDependencyProvider.SetMusicVolume(Mathf.Clamp01(newValue));
        }

        void OnDestroy()
        {
            if (_slider != null)
            {
                _slider.onValueChanged.RemoveListener(SliderValueChanged);
            }
        }
    }
}
