/*
 * On each report from the assigned monitor, shows or hides the card info modal according to the
 * serialized _visible flag, so this one component type serves for both showing and hiding. The
 * handler is hooked in Awake and removed in OnDestroy.
 */
using ModulePresentationV2;
using UnityEngine;

namespace CombatTraining
{
    /// <summary>
    /// Behaviour catches Monitor's reported event and sets the attached
    /// Card Info Modal's visiblity.
    /// </summary>
    public class SetCardInfoVisibilityOnMonitorReportedBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        AbstractMonitorBehaviour _monitor;

        [SerializeField]
        [Attributes.Require]
        private CardInfoModalDialogBehaviour _cardInfo;

        /// <summary>
        /// True shows the modal on report; false hides it.
        /// </summary>
        [SerializeField]
        private bool _visible;

        void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        void Monitor_Reported(object sender, System.EventArgs e)
        {
            _cardInfo.SetModalDialogVisibility(_visible);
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
