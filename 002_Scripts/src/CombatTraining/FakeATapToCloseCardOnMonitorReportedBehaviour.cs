using System;
using ModulePresentationV2;
using UnityEngine;

namespace CombatTraining
{
    /// <summary>
    /// Behaviour catches Monitor's reported event and sets the attached
    /// card manipulator to allow for closing upon release of drag.
    /// </summary>
    public class FakeATapToCloseCardOnMonitorReportedBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        AbstractMonitorBehaviour _monitor;

        [SerializeField]
        [Attributes.Require]
        ForceAwareness.TapSwipeCardManipulatorBehaviour _cardManipulator;

        /// <summary>
        /// The handler is added in Awake and removed in OnDestroy so a destroyed behaviour is never
        /// called by a monitor that outlives it.
        /// </summary>
        void Awake()
        {
            _monitor.Reported += Monitor_Reported;

        }

        /// <summary>
        /// Each report sets the manipulator's close trigger, so the card closes when the drag is
        /// released.
        /// </summary>
        void Monitor_Reported(object sender, EventArgs e)
        {
            _cardManipulator.SetCloseTrigger();
        }

        void OnDestroy()
        {
            // The monitor may already be destroyed during scene teardown, so it is checked before
            // unsubscribing.
            if (null != _monitor)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
