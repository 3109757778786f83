using System;
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clears the assigned Text object when the monitor is reported.
/// </summary>
public class ClearTextOnMonitorReportedBehaviour : MonoBehaviour {

    [SerializeField]
    private AbstractMonitorBehaviour _monitor;

    [SerializeField]
    private Text _text;

    // Use this for initialization
    void Start() {
        // Subscribes in Start and unsubscribes in OnDestroy, so _monitor must be assigned before
        // Start runs.
        _monitor.Reported += Monitor_Reported;
    }

    private void Monitor_Reported(object sender, EventArgs e) {
        _text.text = string.Empty;
    }

    private void OnDestroy() {
        _monitor.Reported -= Monitor_Reported;
    }
}
