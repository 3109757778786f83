/*
 * Moves a slider to each audio volume the ForceBand app-mode adapter reports. Awake fetches and
 * caches the adapter singleton as it attaches the handler, and OnDestroy detaches the handler
 * through the cached field.
 */
using Attributes;
using Connection;
using Connection.Behaviours;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetSliderValueOnForceBandVolumeReceivedBehaviour : MonoBehaviour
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
            AppModeAdapter.AudioVolumeReceived += AppModeAdapter_AudioVolumeReceived;
        }

        void AppModeAdapter_AudioVolumeReceived(object sender, AudioVolumeReceivedEventArgs e)
        {
            // Assigning the value clamps it to the slider's range and raises onValueChanged when
            // it changes, so any other listeners on this slider run as well.
            _slider.value = e.Volume;
        }

        void OnDestroy()
        {
            if (_appModeAdapter != null)
            {
                _appModeAdapter.AudioVolumeReceived -= AppModeAdapter_AudioVolumeReceived;
            }
        }
    }
}
