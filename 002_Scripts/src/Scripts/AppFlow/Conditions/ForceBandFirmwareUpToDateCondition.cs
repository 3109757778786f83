/*
 * Active condition driven by a firmware checker's two outcome events: normally it evaluates on
 * FirmwareVersionOk, and when reversed it evaluates on FirmwareNeedsUpdate. When an update is
 * needed, the file path from the event is always stored on the firmware updater, whatever the
 * reverse flag.
 */
using System;
using Firmware;
using ConditionsV2;

namespace Scripts.AppFlow.Conditions
{
    public class ForceBandFirmwareUpToDateCondition : AbstractActiveCondition
    {
        
        private IFirmwareUpdater _firmwareUpdater;
        private IFirmwareChecker _firmwareChecker;
        private bool _reverseCondition = false;
        
        public ForceBandFirmwareUpToDateCondition(IFirmwareUpdater firmwareUpdater, IFirmwareChecker firmwareChecker, bool reverseCondition, int resolutionCode = 0)
            : base(resolutionCode)
        {
            _reverseCondition = reverseCondition;
            _firmwareUpdater = firmwareUpdater;
            _firmwareChecker = firmwareChecker;

            // Subscribed in the constructor, so checker events raised before this condition exists
            // are not seen.
            _firmwareChecker.FirmwareNeedsUpdate += FirmwareChecker_FirmwareNeedsUpdate;
            _firmwareChecker.FirmwareVersionOk += FirmwareChecker_FirmwareVersionOk;

        }

        private void FirmwareChecker_FirmwareVersionOk(object sender, EventArgs e)
        {
            if (!_reverseCondition)
            {
                Evaluate();
            }
        }

        private void FirmwareChecker_FirmwareNeedsUpdate(object sender, FirmwareNeedsUpdateEventArgs e)
        {
            // Stored before the reverse check, so the updater gets the path even when this
            // condition does not evaluate.
            _firmwareUpdater.CachedFirmwareFilepath = e.Filepath;
            if (_reverseCondition)
            {
                Evaluate();
            }
        }

        private bool NeedsUpdate(string currentVersion)
        {
            string[] versions = currentVersion.Split('.');
            return true;
        }

        protected override void CleanupConditions()
        {
            // Only the checker was subscribed to; the updater needs no cleanup.
            if(_firmwareChecker != null)
            {
                _firmwareChecker.FirmwareNeedsUpdate -= FirmwareChecker_FirmwareNeedsUpdate;
                _firmwareChecker.FirmwareVersionOk -= FirmwareChecker_FirmwareVersionOk;
            }
        }
    }
}
