/*
 * A monitor that raises Reported whenever the battery provider reports a state sharing at least
 * one flag with the states selected in the Inspector. Awake subscribes first and then asks for the
 * current state, so the reply to that request can already trigger a report.
 */
using Connection;
using Connection.Behaviours;
using ModulePresentationV2;
using System;
using UnityEngine;

namespace Utilities
{
    public class ReportOnForceBandBatteryStateChangeMatchBehaviour
        : AbstractMonitorBehaviour
    {
        [SerializeField, EnumFlags]
        private ForceBandBatteryState _desiredBatteryStates;

        private IBatteryStatusProvider _batteryStatusProvider;

        private IBatteryStatusProvider BatteryStatusProvider
        {
            get
            {
                if(_batteryStatusProvider == null)
                {
                    _batteryStatusProvider = 
                        ForceBandBatteryStatusProviderBehaviour.Instance;
                }

                return _batteryStatusProvider;
            }
        }

        private void Awake()
        {
            BatteryStatusProvider.BatteryStateReported +=
                _batteryStatusProvider_BatteryStateReported;

            BatteryStatusProvider.RequestBatteryState();
        }

        private void _batteryStatusProvider_BatteryStateReported(
            object sender, BatteryStateReportedEventArgs e)
        {
            // Bitwise AND over the flags: any shared bit triggers a report, and selecting no
            // states means nothing ever reports.
            if((e.NewState & _desiredBatteryStates) != 0)
            {
                OnReported(EventArgs.Empty);
            }
        }

        private void OnDestroy()
        {
            // Uses the backing field, so tearing down never forces the singleton lookup.
            if(_batteryStatusProvider != null)
            {
                _batteryStatusProvider.BatteryStateReported -=
                    _batteryStatusProvider_BatteryStateReported;
            }
        }
    }
}
