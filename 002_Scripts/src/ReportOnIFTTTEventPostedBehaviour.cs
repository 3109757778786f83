/*
 * Passes an IFTTT poster's posted event on as this monitor's own report with empty arguments. The
 * posted event fires when the request starts, before its outcome is known.
 */
using UnityEngine;
using System;

using ModulePresentationV2;
using IFTTT;

/// <summary>
/// Reports when an IFTTT event was posted.
/// </summary>
public class ReportOnIFTTTEventPostedBehaviour : AbstractMonitorBehaviour
{
    [SerializeField]
    private PostIFTTTOnMonitorReportedBehaviour _ifttEvent;

    void Awake()
    {
        _ifttEvent.EventPosted += IFTTTEvent_EventPosted;
    }

    private void IFTTTEvent_EventPosted(object sender, PostIFTTTOnMonitorReportedBehaviour.IFTTTEventArgs e)
    {
        OnReported(EventArgs.Empty);
    }

    private void OnDestroy()
    {
        // Skips unsubscribing if the poster is already destroyed.
        if (_ifttEvent != null)
        {
            _ifttEvent.EventPosted -= IFTTTEvent_EventPosted;
        }
    }
}
