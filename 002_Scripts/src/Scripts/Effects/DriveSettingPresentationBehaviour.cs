/*
 * Shows and stores the droid speed setting. Start loads the saved value into the slider and a fill
 * image, and the slider callback saves new values and updates the fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Effects
{
    public class DriveSettingPresentationBehaviour : MonoBehaviour
    {
        [SerializeField]
        Slider _slider;

        [SerializeField]
        RectTransform _mask;

        [SerializeField]
        Image _image;

        float _width;
        float _height;

        void Start()
        {
            _width = _mask.rect.width;
            _height = _mask.rect.height;

            // With no saved value, the slider's current value serves as the default.
            var droidSpeed = PlayerPrefs.GetFloat("DroidSpeed", _slider.value);

            _image.fillAmount = droidSpeed;
            _slider.value = droidSpeed;
        }

        public void SetDroidSpeedFromSlider(Slider slider)
        {
            PlayerPrefs.SetFloat("DroidSpeed", slider.value);

            _image.fillAmount = slider.value;
        }

    }
}
