/*
 * A condition that asks the band's battery-status singleton for its USB state on init. When the
 * reply arrives, it yields true for the Connected state and false for any other state.
 */
using ConditionsV2;
using Connection.Behaviours;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ForceAwarenessFTUE
{
    /// <summary>
    /// Checks to see if the band has USB plugged in.
    /// </summary>
    public class USBPluggedInConditionTask : ConditionTask
    {

        BBParameter<AbstractActiveConditionBehaviour> _condition;

        Connection.Behaviours.ForceBandBatteryStatusProviderBehaviour _batteryStatus;

        bool _isPuggedIn = false;

        /// <summary>
        /// Fetches the battery-status singleton on first use and caches it.
        /// </summary>
        private Connection.Behaviours.ForceBandBatteryStatusProviderBehaviour BatteryStatus
        {
            get
            {
                if (_batteryStatus == null)
                {
                    _batteryStatus = SingletonBehaviour<ForceBandBatteryStatusProviderBehaviour>.Instance;
                }
                return _batteryStatus;
            }
        }

        /// <summary>
        /// The handler is added before RequestUSBState, so a reply raised during the request is
        /// still handled.
        /// </summary>
        protected override string OnInit()
        {
            BatteryStatus.USBStateReported += BatteryStatus_USBStateReported;
            BatteryStatus.RequestUSBState();
            return base.OnInit();
        }

        void BatteryStatus_USBStateReported(object sender, Connection.USBStateReportedEventArgs e)
        {
            YieldReturn(e.USBState == Connection.ForceBandUSBState.Connected);
        }


        /// <summary>
        /// Always false here, so the condition can only read true through the YieldReturn in the
        /// reply handler.
        /// </summary>
        protected override bool OnCheck()
        {
            return false;
        }
    }
}
