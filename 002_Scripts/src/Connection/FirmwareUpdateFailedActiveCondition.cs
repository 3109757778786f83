/*
 * Calls Evaluate every time the firmware updater raises FirmwareUpdateFailed. The constructor
 * subscribes, so the updater must be non-null, and CleanupConditions unsubscribes.
 */
using ConditionsV2;
using Firmware;
using System;

#pragma warning disable 0067

namespace Connection
{
    public class FirmwareUpdateFailedActiveCondition : AbstractActiveCondition
    {
        private IFirmwareUpdater _firmwareUpdater;

        public FirmwareUpdateFailedActiveCondition(IFirmwareUpdater firmwareUpdater, int resolutionCode = 0) : base(resolutionCode)
        {
            _firmwareUpdater = firmwareUpdater;
            _firmwareUpdater.FirmwareUpdateFailed += FirmwareUpdater_FirmwareUpdateFailed;
        }

        private void FirmwareUpdater_FirmwareUpdateFailed(object sender, EventArgs e)
        {
            // Each failure evaluates again, so several failures lead to several evaluations.
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if(_firmwareUpdater != null)
            {
                _firmwareUpdater.FirmwareUpdateFailed -= FirmwareUpdater_FirmwareUpdateFailed;
            }
        }
    }
}
