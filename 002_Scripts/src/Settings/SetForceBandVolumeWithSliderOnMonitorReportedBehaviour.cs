/*
 * Whenever any of the listed monitors reports, sends the slider's current value to the ForceBand
 * app-mode adapter as an audio volume byte. Awake subscribes to every monitor, and OnDestroy
 * unsubscribes, skipping monitors that are already destroyed.
 */
using ModulePresentationV2;
using Attributes;
using Connection;
using Connection.Behaviours;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetForceBandVolumeWithSliderOnMonitorReportedBehaviour : MonoBehaviour
    {
        [SerializeField, Require]AbstractMonitorBehaviour[] _monitors;
        [SerializeField, Require] Slider _slider;

        IAppModeAdapter AppModeAdapter
        {
            // The instance is looked up on every access rather than cached, so each report goes to
            // the current singleton instance.
            get { return SingletonBehaviour<ForceBandAppModeAdapterBehaviour>.Instance; }
        }

        void Awake()
        {
            for (int i = 0; i < _monitors.Length; i++)
            {
                _monitors[i].Reported += Monitor_Reported;
            }
        }

        void Monitor_Reported(object sender, EventArgs e)
        {
            // The same Convert.ToByte rounding and 0–255 limit apply here as in the slider-change
            // component.
            AppModeAdapter.SetAudioVolume(Convert.ToByte(_slider.value));
        }

        void OnDestroy()
        {
            for (int i = 0; i < _monitors.Length; i++)
            {
                if (_monitors[i] != null)
                {
                    _monitors[i].Reported -= Monitor_Reported;
                }
            }
        }
    }
}
