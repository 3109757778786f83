/*
 * Counts failure reports in a row from any of several monitors. When the count reaches a
 * threshold, it appends one localized troubleshooting message to the log and clears the log's
 * earlier history. A report from any success monitor sets the count back to zero, so only an
 * unbroken run of failures shows the message. Both monitor arrays are subscribed in Start and
 * unsubscribed in OnDestroy.
 */
using UnityEngine;
using System;

using ModulePresentationV2;
using Localization;

/// <summary>
/// Appends a trouble shoot message to a ScrollingLogTextBehaviour.
/// </summary>
public class AppendIFTTTTroubleShootLogBehaviour : MonoBehaviour
{
    [SerializeField]
    private AbstractMonitorBehaviour[] _reportOnSuccess;

    [SerializeField]
    private AbstractMonitorBehaviour[] _reportOnFail;

    [SerializeField]
    private ScrollingLogTextBehaviour _log;

    [SerializeField]
    private string _troubleShootMessageKey;

    /// <summary>
    /// With the default of 3, the third failure in a row appends the message. A value of 1 or less
    /// makes every failure append it.
    /// </summary>
    [SerializeField]
    private int _consecutiveFailsToShowMessage = 3;

    private string _troubleShootMessage;

    private int _consecutiveFailCount;
    
    private void Start()
    {
        for (int i = 0; i < _reportOnSuccess.Length; ++i)
        {
            _reportOnSuccess[i].Reported += ReportOnSuccess_Reported;
        }

        for (int i = 0; i < _reportOnFail.Length; ++i)
        {
            _reportOnFail[i].Reported += ReportOnFail_Reported;
        }

        _troubleShootMessage = LocalizationUtility.GetLocalizedString(_troubleShootMessageKey);
    }

    private void OnDestroy()
    {
        for (int i = 0; i < _reportOnSuccess.Length; ++i)
        {
            _reportOnSuccess[i].Reported -= ReportOnSuccess_Reported;
        }

        for (int i = 0; i < _reportOnFail.Length; ++i)
        {
            _reportOnFail[i].Reported -= ReportOnFail_Reported;
        }
    }
    
    private void ReportOnSuccess_Reported(object sender, EventArgs e)
    {
        _consecutiveFailCount = 0;
    }

    private void ReportOnFail_Reported(object sender, EventArgs e)
    {
        ++_consecutiveFailCount;

        if (_consecutiveFailCount >= _consecutiveFailsToShowMessage)
        {
            // The count is reset before appending, so a new full run of failures is needed before
            // the message appears again.
            _consecutiveFailCount = 0;
            AppendMessage();
        }
    }

    private void AppendMessage()
    {
        _log.AppendEntry(_troubleShootMessage, prependTimestamp: true, resetHistory: true);
    }
}
