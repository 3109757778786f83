/*
 * Sets Time.timeScale to the configured value, 1 by default, whenever the assigned monitor raises
 * Reported.
 */
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace Utilities
{
    public class SetTimeScaleOnMonitorReportedBehaviour : MonoBehaviour
    {
        [SerializeField] [Require]
        private AbstractMonitorBehaviour _monitor;

        [SerializeField]
        private float _timeScale = 1f;

        private void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        private void Monitor_Reported( object sender, System.EventArgs e )
        {
            Time.timeScale = _timeScale;
        }

        private void OnDestroy()
        {
            // The monitor may already be destroyed during teardown, and Unity's null check then
            // skips the unsubscribe.
            if (_monitor == null) return;
            _monitor.Reported -= Monitor_Reported;
        }
    }
}
