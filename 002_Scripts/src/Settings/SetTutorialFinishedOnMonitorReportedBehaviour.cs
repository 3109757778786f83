/*
 * Marks the chosen tutorial as finished each time the linked monitor reports, subscribing in Awake
 * and unsubscribing in OnDestroy.
 */
using System;
using Scripts.Settings.Persistence;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetTutorialFinishedOnMonitorReportedBehaviour : MonoBehaviour
    {
        [SerializeField] private TutorialProgressMask _tutorial;
        [SerializeField] private ModulePresentationV2.AbstractMonitorBehaviour _monitor;

        private TutorialProgressStorage _progress = new TutorialProgressStorage();

        private void Awake()
        {
            // The monitor must be assigned before Awake, because unlike OnDestroy this line has no
            // null check.
            _monitor.Reported += Monitor_Reported;
        }

        private void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }

        private void Monitor_Reported(object sender, EventArgs e)
        {
            // Repeated reports just set the same flag again.
            _progress.Set(_tutorial, true);
            Debug.Log("SetTutorialFinishedOnMonitorReportedBehaviour + Finished Tutorial: " + _tutorial);
        }
    }
}
