using UnityEngine;
using System;

using ModulePresentationV2;

/// <summary>
/// Reports when authenitcation events for Sytavan.
/// </summary>
public class ReportOnAuthenticatedWithSytavanBehaviour : AbstractMonitorBehaviour
{
    void Awake()
    {
        // SytavanAuth.Instance must exist by Awake. OnDestroy null-checks it because it may be
        // gone first.
        SytavanAuth.Instance.UserNameChanged += SytavanAuth_AuthChanged;
    }

    /// <summary>
    /// Reports on every name change that leaves the user authenticated. Sign-outs produce no
    /// report.
    /// </summary>
    private void SytavanAuth_AuthChanged(object sender, SytavanAuth.SytavanAuthEventHandler e)
    {
        if (SytavanAuth.Instance.IsAuthenticated)
        {
            OnReported(EventArgs.Empty);
        }
    }

    private void OnDestroy()
    {
        if (SytavanAuth.Instance != null)
        {
            SytavanAuth.Instance.UserNameChanged -= SytavanAuth_AuthChanged;
        }
    }
}
