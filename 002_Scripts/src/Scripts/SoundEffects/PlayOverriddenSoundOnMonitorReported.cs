/*
 * When the monitor reports, plays a random clip from this component's bank through the linked
 * banked source; it subscribes in Awake and unsubscribes in OnDestroy if the monitor still exists.
 */
using Attributes;
using UnityEngine;
using ModulePresentationV2;

namespace Scripts.SoundEffects
{
    public class PlayOverriddenSoundOnMonitorReported : MonoBehaviour
    {
        #region Serialized Members
        [SerializeField, Require]
        private BankedAudioSourceBehaviour _source;

        [SerializeField]
        private AudioBank _audioBank;
        
        [SerializeField]
        private AbstractMonitorBehaviour _monitor;
        
        #endregion // Serialized Members

        void Awake()
        {
            _monitor.Reported += monitor_Reported;
        }

        private void monitor_Reported(object sender, System.EventArgs e)
        {
            if (_source != null)
            {
                // Goes through the source's normal Play, so a busy source that doesn't interrupt
                // ignores the report.
                _source.Play(_audioBank);
            }
            else
            {
                Debug.LogError(string.Format("_source on {0} is null", name));
            }
        }

        void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= monitor_Reported;
            }
        }
    }
}
