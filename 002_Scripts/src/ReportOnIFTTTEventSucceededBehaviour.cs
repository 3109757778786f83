using UnityEngine;
using System;

using ModulePresentationV2;
using IFTTT;

/// <summary>
/// Reports when an IFTTT event succeeded.
/// </summary>
public class ReportOnIFTTTEventSucceededBehaviour : AbstractMonitorBehaviour
{
    [SerializeField]
    private PostIFTTTOnMonitorReportedBehaviour _ifttEvent;

    void Awake()
    {
        // The serialized post behaviour must be assigned. += keeps any other success listeners
        // attached.
        _ifttEvent.EventSucceeded += IFTTTEvent_EventSucceeded;
    }

    /// <summary>
    /// The event name is ignored, so every success is reported the same way.
    /// </summary>
    private void IFTTTEvent_EventSucceeded(object sender, PostIFTTTOnMonitorReportedBehaviour.IFTTTEventArgs e)
    {
        OnReported(EventArgs.Empty);
    }

    private void OnDestroy()
    {
        if (_ifttEvent != null)
        {
            _ifttEvent.EventSucceeded -= IFTTTEvent_EventSucceeded;
        }
    }
}
