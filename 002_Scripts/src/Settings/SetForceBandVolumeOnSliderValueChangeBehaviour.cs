/*
 * Sends the slider's value to the ForceBand app-mode adapter as an audio volume byte each time the
 * slider changes. The adapter singleton is fetched on the first change and cached after that.
 */
using Attributes;
using Connection;
using Connection.Behaviours;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetForceBandVolumeOnSliderValueChangeBehaviour : MonoBehaviour
    {
        [Require, SerializeField] Slider _slider;
        IAppModeAdapter _appModeAdapter;

        IAppModeAdapter AppModeAdapter
        {
            get
            {
                if (_appModeAdapter == null)
                {
                    _appModeAdapter = SingletonBehaviour<ForceBandAppModeAdapterBehaviour>.Instance;
                }
                return _appModeAdapter;
            }
        }

        void Awake()
        {
            _slider.onValueChanged.AddListener(OnSliderValueChanged);
        }

        void OnSliderValueChanged(float newValue)
        {
            // Convert.ToByte rounds to the nearest integer, with halves going to even (2.5 becomes
            // 2), and throws OverflowException outside 0–255, so the slider's range must stay
            // within byte limits.
            AppModeAdapter.SetAudioVolume(Convert.ToByte(newValue));
        }

        void OnDestroy()
        {
            if (_slider != null)
            {
                _slider.onValueChanged.RemoveListener(OnSliderValueChanged);
            }
        }
    }
}
