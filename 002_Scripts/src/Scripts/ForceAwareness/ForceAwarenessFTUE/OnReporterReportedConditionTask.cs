/*
 * A generic condition that returns true once for each report from any bound monitor. OnInit
 * subscribes, and the handler flags the report. OnCheck consumes the flag and unsubscribes. The
 * check that follows subscribes again and returns false until the monitor reports anew.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.ForceAwareness.ForceAwarenessFTUE { 
    [Category("Sytavan Conditions")]
    /// <summary>
    /// Checks to see if the API has reported a given condition is active
    /// </summary>
    public class OnReporterReportedConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AbstractMonitorBehaviour> _monitorReporter;
        bool _reported;
        bool _registered;

        protected override string OnInit()
        {
            RegisterEvent();
            return null;
        }

        private void Value_OnReported(object sender, EventArgs e)
        {
            _reported = true;
        }

        /// <summary>
        /// Example: one report gives one true check. The next check re-registers the handler and
        /// returns false, and any report raised between those two checks is not heard.
        /// </summary>
        protected override bool OnCheck()
        {
            if (!_registered)
            {
                RegisterEvent();
            }
            bool wasReported = _reported;
            if (wasReported)
            {
                _reported = false;
                UnregisterEvent();
            }

            return wasReported;
        }

        public void RegisterEvent()
        {
            _monitorReporter.value.Reported += Value_OnReported;
            _registered = true;
        }

        public void UnregisterEvent()
        {
            _monitorReporter.value.Reported -= Value_OnReported;
            _registered = false;
        }
    }
}
