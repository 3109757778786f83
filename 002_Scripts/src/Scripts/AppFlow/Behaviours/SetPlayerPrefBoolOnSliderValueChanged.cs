/*
 * Stores the ExpertAimModeEnabled player preference as 1 when the slider is exactly 1 and as 0 for
 * any other value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.AppFlow.Behaviours
{
    public class SetPlayerPrefBoolOnSliderValueChanged : MonoBehaviour
    {
        public void SetToTrueOrFalse(Slider slider)
        {
            // Example: 0.99 stores 0.
            if (slider.value == 1)
            {
                PlayerPrefs.SetInt("ExpertAimModeEnabled", 1);
            }
            else
            {
                PlayerPrefs.SetInt("ExpertAimModeEnabled", 0);
            }
        }
    }
}
