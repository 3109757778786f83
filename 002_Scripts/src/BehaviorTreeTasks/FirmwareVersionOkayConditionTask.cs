/*
 * Condition that becomes true after the firmware checker signals that the version is acceptable.
 * It listens from initialisation, detaches after the first signal and keeps the result.
 */
using System;
using Connection.Behaviours;
using Firmware;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Conditions")]
    public class FirmwareVersionOkayConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<CheckForceBandFirmwareBehaviour> _firmwareChecker;

        /// <summary>
        /// False until FirmwareVersionOk fires, then true for every later check.
        /// </summary>
        private bool _evaluation;

        protected override string OnInit()
        {
            _firmwareChecker.value.FirmwareVersionOk += FirmwareChecker_FirmwareVersionOk;
            return base.OnInit();
        }

        private void FirmwareChecker_FirmwareVersionOk(object sender, EventArgs e)
        {
            _firmwareChecker.value.FirmwareVersionOk -= FirmwareChecker_FirmwareVersionOk;
            _evaluation = true;
        }

        protected override bool OnCheck()
        {
            return _evaluation;
        }
    }
}
