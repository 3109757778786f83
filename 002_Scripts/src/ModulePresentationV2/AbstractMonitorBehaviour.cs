/*
 * Component base that raises Reported when OnReported is called; the argument is ignored and
 * listeners receive EventArgs.Empty.
 */
using System;
using UnityEngine;

namespace ModulePresentationV2
{
    public class AbstractMonitorBehaviour : MonoBehaviour, IMonitor
    {
        public event EventHandler<EventArgs> Reported;

        public void OnReported(EventArgs e)
        {
            if (Reported != null)
            {
                Reported(this, EventArgs.Empty);
            }
        }
    }
}
