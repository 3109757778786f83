/*
 * A condition that becomes true once per report from the bound proximity monitor. OnInit
 * subscribes, and Value_OnReported records the report. OnCheck hands that record to exactly one
 * check and then drops the subscription until the following check restores it.
 */
using Connection.Behaviours;
using ForceAwareness;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using UnityEngine;
using ModulePresentationV2;

namespace FSMConditionTasks
{
    [Category("Sytavan Conditions")]
    /// <summary>
    /// Checks to see if the API has reported a given condition is active
    /// </summary>
    public class ProximityToHolocronIsCloseConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AbstractMonitorBehaviour> _proximityIsCloseMonitor;
        bool _proximityIsClose;
        bool _registered;

        protected override string OnInit()
        {
            RegisterEvent();
            return null;
        }

        private void Value_OnReported(object sender, EventArgs e)
        {
            _proximityIsClose = true;
        }

        /// <summary>
        /// A check that sees the flag clears it and unsubscribes, so the condition reads true for a
        /// single check per report. The check after it re-registers and returns false until the
        /// monitor reports again.
        /// </summary>
        protected override bool OnCheck()
        {
            if (!_registered)
            {
                RegisterEvent();
            }
            bool close = _proximityIsClose;
            if (close)
            {
                _proximityIsClose = false;
                UnregisterEvent();
            }

            return close;
        }

        public void RegisterEvent()
        {
            _proximityIsCloseMonitor.value.Reported += Value_OnReported;
            _registered = true;
        }

        public void UnregisterEvent()
        {
            _proximityIsCloseMonitor.value.Reported -= Value_OnReported;
            _registered = false;
        }
    }
}
