/*
 * Action task that succeeds the first time a monitor behaviour raises Reported. The handler is
 * attached in OnExecute and detached in OnStop when the parameter object exists.
 */
using Attributes;
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using UnityEngine;

namespace BehaviourTreeTasks
{
    [Category("Sytavan Tasks")]
    public class AbstractMonitorReportedActionTask : ActionTask
    {
        [Require]
        [SerializeField]
        public BBParameter<AbstractMonitorBehaviour> _reporter;

        protected override void OnExecute()
        {
            // The reporter is the blackboard value read at execution time.
            _reporter.value.Reported += Reported_AbstractMonitorBehaviour;
        }

        private void Reported_AbstractMonitorBehaviour(object sender, EventArgs e)
        {
            EndAction(true);
        }

        protected override void OnStop()
        {
            if (_reporter != null)
            {
                _reporter.value.Reported -= Reported_AbstractMonitorBehaviour;
            }
            base.OnStop();
        }
    }
}
