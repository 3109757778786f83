/*
 * Active condition that evaluates each time the task monitor raises Completed. It subscribes in
 * the constructor, which needs a non-null monitor, and CleanupConditions unsubscribes; the
 * resolution code goes to the base.
 */
using ConditionsV2;
using System;
using UnityEngine;

namespace ModulePresentationV2
{
    public class OnTaskCompleted : AbstractActiveCondition
    {
        private ITaskMonitor _taskMonitor;

        public OnTaskCompleted(ITaskMonitor taskMonitor, int resolutionCode = 0) : base(resolutionCode)
        {
            _taskMonitor = taskMonitor;
            _taskMonitor.Completed += HandleCompleted;
        }

        private void HandleCompleted(object sender, EventArgs e)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_taskMonitor != null)
            {
                _taskMonitor.Completed -= HandleCompleted;
            }
        }
    }
}
