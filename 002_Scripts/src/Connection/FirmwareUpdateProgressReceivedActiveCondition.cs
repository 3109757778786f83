/*
 * Calls Evaluate when the firmware updater reports progress above zero. It subscribes in the
 * constructor and unsubscribes in CleanupConditions.
 */
using ConditionsV2;
using Firmware;

#pragma warning disable 0067

namespace Connection
{
    public class FirmwareUpdateProgressReceivedActiveCondition : AbstractActiveCondition
    {
        private IFirmwareUpdater _firmwareUpdater;

        public FirmwareUpdateProgressReceivedActiveCondition(IFirmwareUpdater firmwareUpdater, int resolutionCode = 0) : base(resolutionCode)
        {
            _firmwareUpdater = firmwareUpdater;
            _firmwareUpdater.FirmwareUpdateProgressChanged += FirmwareUpdater_FirmwareUpdateProgressChanged;
        }

        private void FirmwareUpdater_FirmwareUpdateProgressChanged(object sender, FirmwareUpdateProgressChangedEventArgs e)
        {
            // A report of 0 or less is ignored, so the condition waits until the update has
            // advanced. Every later positive report, such as 5 and then 10, evaluates again.
            if(e.newProgress > 0)
            {
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if(_firmwareUpdater != null)
            {
                _firmwareUpdater.FirmwareUpdateProgressChanged -= FirmwareUpdater_FirmwareUpdateProgressChanged;
            }
        }
    }
}
