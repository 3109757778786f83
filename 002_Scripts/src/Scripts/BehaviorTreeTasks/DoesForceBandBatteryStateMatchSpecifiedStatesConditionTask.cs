/*
 * Condition that listens for battery state reports from the singleton provider. It reports true
 * whenever a reported state shares a flag with _desiredBatteryStates. OnCheck on its own always
 * returns false, so a true result comes only through YieldReturn in the event handler.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Connection;
using Connection.Behaviours;
using Utilities;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Conditions")]
    public class DoesForceBandBatteryStateMatchSpecifiedStatesConditionTask : ConditionTask
    {
        [EnumFlags]
        public ForceBandBatteryState _desiredBatteryStates;

        private IBatteryStatusProvider _batteryStatusProvider;

        private IBatteryStatusProvider BatteryStatusProvider
        {
            get
            {
                if (_batteryStatusProvider == null)
                {
                    _batteryStatusProvider = SingletonBehaviour<ForceBandBatteryStatusProviderBehaviour>.Instance;
                }
                return _batteryStatusProvider;
            }
        }

        protected override string OnInit()
        {
            BatteryStatusProvider.BatteryStateReported += BatteryStatusProvider_BatteryStateReported;
            return base.OnInit();
        }

        private void BatteryStatusProvider_BatteryStateReported(object sender, BatteryStateReportedEventArgs e)
        {
            // Bitwise test: if the desired states are A|B, a report of B alone matches, while a
            // report carrying neither flag gives 0 and is ignored.
            if ((e.NewState & _desiredBatteryStates) != 0)
            {
                YieldReturn(true);
            }
        }

        protected override bool OnCheck()
        {
            return false;
        }
    }
}
