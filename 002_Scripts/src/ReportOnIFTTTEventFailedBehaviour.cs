/*
 * Passes an IFTTT poster's failure event on as this monitor's own report, dropping the event name.
 * Behaviours that watch monitors, such as the log appenders, can then react to failed posts.
 */
using UnityEngine;
using System;

using ModulePresentationV2;
using IFTTT;

/// <summary>
/// Reports when an IFTTT event failed.
/// </summary>
public class ReportOnIFTTTEventFailedBehaviour : AbstractMonitorBehaviour
{
    [SerializeField]
    private PostIFTTTOnMonitorReportedBehaviour _ifttEvent;

    void Awake()
    {
        _ifttEvent.EventFailed += IFTTTEvent_EventFailed;
    }

    private void IFTTTEvent_EventFailed(object sender, PostIFTTTOnMonitorReportedBehaviour.IFTTTEventArgs e)
    {
        OnReported(EventArgs.Empty);
    }

    private void OnDestroy()
    {
        // The null check covers the case where the poster was destroyed first.
        if (_ifttEvent != null)
        {
            _ifttEvent.EventFailed -= IFTTTEvent_EventFailed;
        }
    }
}
