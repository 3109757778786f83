/*
 * Arms the tap-swipe card manipulator's close trigger each time the assigned monitor reports. The
 * handler is added in Awake and removed in OnDestroy, but only if the monitor still compares
 * non-null.
 */
using ForceAwareness;
using ModulePresentationV2;
using UnityEngine;

namespace CombatTraining
{
    /// <summary>
    /// Sets a TapSwipeCardManipulatorBehaviour SetCloseTrigger when the
    /// Monitor reports.
    /// </summary>
    public class SetManipulatorCloseTriggerOnMonitorReportedBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        TapSwipeCardManipulatorBehaviour _cardManipulator;

        [Attributes.Require]
        [SerializeField]
        AbstractMonitorBehaviour _monitor;

        void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        private void Monitor_Reported(object sender, System.EventArgs e)
        {
            // Runs on every report, so repeated reports call SetCloseTrigger repeatedly.
            _cardManipulator.SetCloseTrigger();
        }

        void OnDestroy()
        {
            if (null != _monitor)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
