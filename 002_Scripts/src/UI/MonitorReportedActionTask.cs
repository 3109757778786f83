/*
 * NodeCanvas action that keeps running until the monitor in _monitor raises Reported, then logs
 * and ends with success. Each execute adds a handler, and OnStop removes it when the parameter is
 * set.
 */
using System;
using ModulePresentationV2;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace UI {

	[Category("Sytavan Tasks")]
    public class MonitorReportedActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AbstractMonitorBehaviour> _monitor;

        protected override void OnExecute()
        {
            _monitor.value.Reported += Monitor_Reported;
            
            base.OnExecute();
        }

        private void Monitor_Reported(object sender, EventArgs e)
        {
            Debug.Log("MonitorReportedActionTask + Reported. Ending action.");
            EndAction(true);
        }

        protected override void OnStop()
        {
            if(!_monitor.isNull)
            {
                _monitor.value.Reported -= Monitor_Reported;
            }
            base.OnStop();
        }

    }
}
