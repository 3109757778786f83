/*
 * Becomes true for a single check after the monitor raises Reported. OnEnable subscribes the
 * handler, which latches a flag, and logs an error instead if the monitor is null. OnCheck goes
 * through ResetReturnValue, so a latched true is returned once and cleared on the following check.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using ModulePresentationV2;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Conditions")]
    public class OnMonitorReportedConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AbstractMonitorBehaviour> _monitor;

        bool _returnValue = false;
        bool _trueOnce = false;

        protected override void OnEnable()
        {
            if (!_monitor.isNull) {
                _monitor.value.Reported += MonitorOnReported;
            }
            else {
                Debug.LogError($"Null _monitor detected in OnMonitorReportedConditionTask named {name}");
            }
        }

        void MonitorOnReported(object sender, EventArgs eventArgs)
        {
            _returnValue = true;
        }

        protected override bool OnCheck()
        {
            ResetReturnValue();
            return _returnValue;
        }

        /// <summary>
        /// Trace: Reported sets _returnValue true. The first check sees _trueOnce false, keeps true
        /// and sets _trueOnce. The second check clears both flags and returns false.
        /// </summary>
        void ResetReturnValue() {
            if (_trueOnce)
            {
                _returnValue = false;
            }

            _trueOnce = _returnValue;
        }
    }
}
