/*
 * Opens the native email composer each time the assigned monitor raises Reported. It subscribes in
 * Awake and unsubscribes in OnDestroy.
 */
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace Settings
{
    public class OpenEmailComposerOnMonitorReportedBehaviour : MonoBehaviour
    {
        [Require, SerializeField]
        private EmailComposerBehaviour _emailComposer;

        [Require, SerializeField]
        private AbstractMonitorBehaviour _monitor;

        private void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        private void Monitor_Reported(object sender, System.EventArgs e)
        {
            _emailComposer.OpenNativeComposer();
        }

        private void OnDestroy()
        {
            // The null check skips unsubscribing when the monitor reference is missing or already
            // destroyed.
            if (_monitor != null)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
