/*
 * Marks completion when the monitor reports by writing the storage's default value under its
 * default key. The handler is attached in Awake and detached in OnDestroy. The setter can swap the
 * storage, and a null storage skips the write.
 */
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.ForceAwarenessInventory
{
    public class SetHasCompletedForceAwarenessOnMonitorReportedBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private AbstractMonitorBehaviour _monitor;

        [Attributes.Require]
        [SerializeField]
        private global::Settings.AbstractSettingsStorageBehaviour _settingsStorage;

        public global::Settings.AbstractSettingsStorageBehaviour SettingsStorage
        {
            set { _settingsStorage = value; }
        }

        private void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        private void Monitor_Reported(object sender, System.EventArgs e)
        {
            if (_settingsStorage != null)
            {
                _settingsStorage.SetBool(_settingsStorage.DefaultKey, _settingsStorage.DefaultValue);
            }
        }

        private void OnDestroy()
        {
            _monitor.Reported -= Monitor_Reported;
        }
    }
}
