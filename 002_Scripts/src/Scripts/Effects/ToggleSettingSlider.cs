/*
 * Flips a UI slider between 0 and 1; any nonzero value, such as 0.5, becomes 0.
 */
using UnityEngine;

namespace Scripts.Effects
{
    public class ToggleSettingSlider : MonoBehaviour
    {

        [SerializeField] UnityEngine.UI.Slider _slider;

        public void ToggleSlider()
        {
            _slider.value = _slider.value == 0 ? 1 : 0;
        }

    }
}
