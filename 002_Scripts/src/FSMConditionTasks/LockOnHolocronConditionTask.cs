/*
 * A condition that returns true once for each report from the bound lock-on monitor. OnInit
 * subscribes, the handler sets a flag, and OnCheck consumes the flag. On true, OnCheck clears the
 * flag and unsubscribes, and the next check subscribes again and returns false until a new report
 * arrives.
 */
using Connection.Behaviours;
using ForceAwareness;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using ModulePresentationV2;
using UnityEngine;

namespace FSMConditionTasks
{
    [Category("Sytavan Conditions")]
    /// <summary>
    /// Checks to see if the API has reported a given condition is active
    /// </summary>
    public class LockOnHolocronConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AbstractMonitorBehaviour> _holocronLockedReporter;
        /// <summary>
        /// Set by the handler and cleared by the check that consumes it.
        /// </summary>
        bool _lockedOn;
        /// <summary>
        /// Lets OnCheck know it must re-add the handler after a consumed report removed it.
        /// </summary>
        bool _registered;

        protected override string OnInit()
        {
            RegisterEvent();
            return null;
        }

        private void ForceAwareness_FoundLockedItem(object sender, EventArgs e)
        {
            _lockedOn = true;
        }

        protected override bool OnCheck()
        {
            if (!_registered)
            {
                RegisterEvent();
            }
            bool wasLocked = _lockedOn;
            if (wasLocked)
            {
                _lockedOn = false;
                UnregisterEvent();
            }

            return wasLocked;
        }

        public void RegisterEvent()
        {
            _holocronLockedReporter.value.Reported += ForceAwareness_FoundLockedItem;
            _registered = true;
        }

        public void UnregisterEvent()
        {
            _holocronLockedReporter.value.Reported -= ForceAwareness_FoundLockedItem;
            _registered = false;
        }
    }
}
