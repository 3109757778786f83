/*
 * A condition that is true once per report from the bound lock-on monitor, using the same
 * consume-once pattern as the other monitor conditions here. Subscribing happens in OnInit and
 * again in any check that finds the handler removed. A true check clears the flag and
 * unsubscribes.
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
    public class RemainLockedOntoHolocronForTimeConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AbstractMonitorBehaviour> _LockedOntoHolocronMonitor;
        /// <summary>
        /// Despite its name, this flag records a report from the lock-on monitor.
        /// </summary>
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
        /// The flag is read into a local before it is cleared, so the value returned is the one set
        /// by the handler. Unsubscribing here means reports are ignored until the next check
        /// re-registers.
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
            _LockedOntoHolocronMonitor.value.Reported += Value_OnReported;
            _registered = true;
        }

        public void UnregisterEvent()
        {
            _LockedOntoHolocronMonitor.value.Reported -= Value_OnReported;
            _registered = false;
        }
    }
}
