using ConditionsV2;

namespace Connection
{
    /// <summary>
    /// Evaluates each time the reported USB state equals the expected state. Earlier reports are
    /// not seen.
    /// </summary>
    public class USBStateReportedActiveCondition : AbstractActiveCondition
    {
        /// <summary>
        /// Instance Variables
        /// </summary>
        private IBatteryStatusProvider _batteryStatusProvider;
        private ForceBandUSBState _expectedState;

        /// <summary>
        /// Use this to determine when a the force band has reported that the USB port is is expected to be in.
        /// </summary>
        /// <param name="batteryStatusProvider">The provider used to receive updates on the USB port state.</param>
        /// <param name="expectedState">The expected USB port state to wait for.</param>
        /// <param name="resolutionCode">The resolution code associated with this condition to determine priority.</param>
        public USBStateReportedActiveCondition(IBatteryStatusProvider batteryStatusProvider, ForceBandUSBState expectedState, int resolutionCode = 0) : base(resolutionCode)
        {
            _batteryStatusProvider = batteryStatusProvider;
            _batteryStatusProvider.USBStateReported += BatteryStatusProvider_USBStateReported;
            _expectedState = expectedState;
        }

        private void BatteryStatusProvider_USBStateReported(object sender, USBStateReportedEventArgs e)
        {
            if (e.USBState == _expectedState)
            {
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if (_batteryStatusProvider != null)
            {
                _batteryStatusProvider.USBStateReported -= BatteryStatusProvider_USBStateReported;
            }
        }
    }
}
