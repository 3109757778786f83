/*
 * Writes a fixed boolean, true unless set otherwise, into a settings storage under its default key
 * each time the assigned monitor raises Reported. The storage can come from the inspector or be
 * assigned through the write-only property.
 */
using System;
using ModulePresentationV2;
using UnityEngine;

namespace Settings
{
    public class SetDefaultSettingsOnMonitorReportedBehaviour : MonoBehaviour
    {
        [SerializeField, Attributes.Require]
        private AbstractMonitorBehaviour _monitor;
        [SerializeField]
        private AbstractSettingsStorageBehaviour _settingsStorage;
        [SerializeField]
        private bool _valueToSet = true;

        /// <summary>
        /// Lets another component supply the storage when it is not assigned in the inspector.
        /// </summary>
        public AbstractSettingsStorageBehaviour SettingsStorage
        {
            set { _settingsStorage = value; }
        }

        private void Awake()
        {
            _monitor.Reported += monitor_Reported;
        }

        private void monitor_Reported(object sender, EventArgs e)
        {
            // The storage is optional, so a report that arrives before any storage is assigned
            // writes nothing.
            if (_settingsStorage != null)
            {
                _settingsStorage.SetBool(_settingsStorage.DefaultKey, _valueToSet);
            }
        }

        private void OnDestroy()
        {
            _monitor.Reported -= monitor_Reported;
        }
    }
}
