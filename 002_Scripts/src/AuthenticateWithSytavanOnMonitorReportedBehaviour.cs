/*
 * Starts a SytavanAuth authentication each time the assigned monitor reports. It subscribes in
 * Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;
using System;

using ModulePresentationV2;

public class AuthenticateWithSytavanOnMonitorReportedBehaviour : MonoBehaviour
{
    [SerializeField]
    private AbstractMonitorBehaviour _reporter;

    private void Awake()
    {
        _reporter.Reported += Reporter_Reported;
    }

    private void OnDestroy()
    {
        _reporter.Reported -= Reporter_Reported;
    }
    
    private void Reporter_Reported(object sender, EventArgs e)
    {
        SytavanAuth.Instance.Authenticate();
    }
}
