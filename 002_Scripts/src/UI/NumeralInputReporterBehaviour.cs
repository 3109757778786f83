/*
 * Turns a monitor's Reported event into a Reported event of its own that carries the fixed
 * _reportNumber. The monitor handler is attached in Awake and removed in OnDestroy. Nothing is
 * raised when no one listens.
 */
using ModulePresentationV2;
using System;
using UnityEngine;
using ParadoxNotion.Serialization;
using Attributes;

namespace UI {

    public class NumeralInputReporterBehaviour : MonoBehaviour
    {
        [SerializeField]
        private int _reportNumber = 0;

        [SerializeField]
        [Require]
        private AbstractMonitorBehaviour _monitor;

        public event EventHandler<NumeralReportedEventArgs> Reported;

        void Awake()
        {
            _monitor.Reported += monitor_Reported;
        }

        private void monitor_Reported(object sender, EventArgs e)
        {
            if(Reported != null)
            {
                Reported(this, new NumeralReportedEventArgs{ Numeral = _reportNumber });
            }
        }

        void OnDestroy()
        {
            _monitor.Reported -= monitor_Reported;
        }
    }

    public class NumeralReportedEventArgs : EventArgs
    {
         public int Numeral { get; set; }
    }
}
