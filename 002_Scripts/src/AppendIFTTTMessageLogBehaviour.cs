/*
 * Turns three monitor reports into timestamped log lines. When the post, success or fail monitor
 * reports, the matching message is appended to the scrolling log and the log's earlier entries are
 * kept. All three messages are localized once, in Start, so a language change after Start does not
 * change them. Start adds the subscriptions and OnDestroy removes them.
 */
using UnityEngine;
using System;

using ModulePresentationV2;
using Localization;

// Appends a localized message to a ScrollingLogTextBehaviour when a monitor reports.
public class AppendIFTTTMessageLogBehaviour : MonoBehaviour
{
    private const string IFTTT_POST_KEY = "FORCE CONTROL SENT";
    private const string IFTTT_SUCCESS_KEY = "FORCE CONTROL SUCCESS";
    private const string IFTTT_FAIL_KEY = "FORCE CONTROL FAILED";

    [SerializeField]
    private AbstractMonitorBehaviour _reportOnPost;

    [SerializeField]
    private AbstractMonitorBehaviour _reportOnSuccess;

    [SerializeField]
    private AbstractMonitorBehaviour _reportOnFail;

    [SerializeField]
    private ScrollingLogTextBehaviour _log;
    
    /// <summary>
    /// Localization key whose text is passed as the single format argument to each of the three
    /// message templates.
    /// </summary>
    [SerializeField]
    private string _gestureKey;

    /// <summary>
    /// Set by LocalizeMessages in Start and null before then.
    /// </summary>
    private string _postMessage;
    private string _successMessage;
    private string _failMessage;

    private void Start()
    {
        _reportOnPost.Reported += ReportOnPost_Reported;
        _reportOnSuccess.Reported += ReportOnSuccess_Reported;
        _reportOnFail.Reported += ReportOnFail_Reported;

        LocalizeMessages();
    }

    private void OnDestroy()
    {
        _reportOnPost.Reported -= ReportOnPost_Reported;
        _reportOnSuccess.Reported -= ReportOnSuccess_Reported;
        _reportOnFail.Reported -= ReportOnFail_Reported;
    }

    private void LocalizeMessages()
    {
        string timesString = LocalizationUtility.GetLocalizedString(_gestureKey);

        // Example: if the localized template is "{0} sent" and the gesture text is "Push", the
        // stored message becomes "Push sent".
        _postMessage = string.Format(LocalizationUtility.GetLocalizedString(IFTTT_POST_KEY), timesString);
        _successMessage = string.Format(LocalizationUtility.GetLocalizedString(IFTTT_SUCCESS_KEY), timesString);
        _failMessage = string.Format(LocalizationUtility.GetLocalizedString(IFTTT_FAIL_KEY), timesString);
    }

    private void AppendMessage(string message)
    {
        _log.AppendEntry(message, prependTimestamp: true, resetHistory: false);
    }

    #region Events

    private void ReportOnPost_Reported(object sender, EventArgs e)
    {
        AppendMessage(_postMessage);
    }

    private void ReportOnSuccess_Reported(object sender, EventArgs e)
    {
        AppendMessage(_successMessage);
    }

    private void ReportOnFail_Reported(object sender, EventArgs e)
    {
        AppendMessage(_failMessage);
    }

    #endregion
}
