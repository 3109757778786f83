/*
 * Each time the monitor reports, logs an AudioLanguageChanged analytics event whose single
 * parameter is the name of the provider's current audio language. The change-language factory
 * injects the provider through the write-only property when the module is shown, and it must be
 * set before the first report.
 */
using System;
using System.Collections.Generic;
using AudioUpdater;
using ModulePresentationV2;
using Scripts.Analytics;
using UnityEngine;
using Sytavan;

namespace Scripts.AudioUpdater.Analytics
{
    public class LogAudioLanguageSettingOnReportedBehaviour : MonoBehaviour
    {
        [SerializeField]
        private AnalyticsControlContainerBehaviour _container;

        [SerializeField]
        private AbstractMonitorBehaviour _monitor;

        private ForceBandAudioLanguageProviderBehaviour _languageProvider;
        public ForceBandAudioLanguageProviderBehaviour AudioLanguageProvider{ set{ _languageProvider = value; }}

        private void Awake()
        {
            _monitor.Reported += _monitor_Reported;
        }

        private void _monitor_Reported(object sender, EventArgs e)
        {
            var paramaterMap = new Dictionary<string, string>();
            // Enum.GetName turns the language value into its declared member name, or null if the
            // value is not defined in AudioLanguage.
            paramaterMap.Add("Langage", Enum.GetName(typeof (AudioLanguage), _languageProvider.AudioLanguage));
            _container.LogParameterizedEvent("AudioLanguageChanged", paramaterMap, false);


        }

        private void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= _monitor_Reported;
            }
        }
    }
}
