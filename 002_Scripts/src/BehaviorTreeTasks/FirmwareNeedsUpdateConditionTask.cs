/*
 * Condition that turns true once the firmware checker reports that an update is needed. The
 * handler subscribed in OnInit removes itself on the first report and stores the reported file
 * path on the firmware updater singleton. It then latches the result.
 */
using Connection.Behaviours;
using Firmware;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Conditions")]
    public class FirmwareNeedsUpdateConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<CheckForceBandFirmwareBehaviour> _firmwareChecker;

        private IFirmwareUpdater _firmwareUpdater;

        /// <summary>
        /// Latched: nothing here resets it, so the condition stays true after the first report.
        /// </summary>
        private bool _evaluation;

        private IFirmwareUpdater FirmwareUpdater
        {
            get
            {
                if (_firmwareUpdater == null)
                {
                    _firmwareUpdater = SingletonBehaviour<ForceBandFirmwareUpdaterBehaviour>.Instance;
                }
                return _firmwareUpdater;
            }
        }

        protected override string OnInit()
        {
            _firmwareChecker.value.FirmwareNeedsUpdate += FirmwareChecker_FirmwareNeedsUpdate;
            return base.OnInit();
        }

        private void FirmwareChecker_FirmwareNeedsUpdate(object sender, FirmwareNeedsUpdateEventArgs e)
        {
            _firmwareChecker.value.FirmwareNeedsUpdate -= FirmwareChecker_FirmwareNeedsUpdate;
            // Caches the path on the updater so a later update step can use it without asking the
            // checker again.
            FirmwareUpdater.CachedFirmwareFilepath = e.Filepath;
            _evaluation = true;
        }

        protected override bool OnCheck()
        {
            return _evaluation;
        }
    }
}
