/*
 * Links a UI slider to a particle speed scale setter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Effects
{
    public class SliderSpeedScaleSetterControlBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Slider _slider;
        [SerializeField]
        private ParticleSystemSpeedScaleSetterBehaviour _speed;

        void Awake()
        {
            _slider.onValueChanged.AddListener(SendValue);
            // Pushes the slider's starting value right away, so the particles match the slider
            // before the user moves it.
            SendValue(_slider.value);
        }

        void SendValue(float value)
        {

            _speed.SetSpeedScale(value);
        }
    }
}
