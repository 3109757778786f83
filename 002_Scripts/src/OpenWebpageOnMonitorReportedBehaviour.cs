/*
 * Opens the configured URL with Application.OpenURL whenever the assigned monitor reports. With no
 * monitor assigned, it neither subscribes nor unsubscribes, so it stays inactive.
 */
using UnityEngine;
using ModulePresentationV2;

using System;

public class OpenWebpageOnMonitorReportedBehaviour : MonoBehaviour
{
    [SerializeField]
    private AbstractMonitorBehaviour _monitor;

    [SerializeField]
    private string _url;

    private void Awake()
    {
        if(_monitor != null)
            _monitor.Reported += Reported;
    }

    private void Reported(object sender, EventArgs e)
    {
        Application.OpenURL(_url);
    }

    private void OnDestroy()
    {
        if (_monitor != null)
            _monitor.Reported -= Reported;
    }
}
