/*
 * Shows the Android OBB download state. It subscribes to the bridge's events in Awake, converts
 * the byte total and progress into megabytes for a label and a 0 to 1 slider, and formats time
 * remaining and speed. Once DownloaderFinished arrives, it pins the bar at 1, shows total over
 * total, zeroes time and speed, and ignores later progress events.
 */
using Attributes;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace OBBDownloader
{
public class OBBDownloaderPresentationBehaviour : MonoBehaviour
{
    /// <summary>
    /// The two slots receive strings that GetProgressString has already formatted to two decimals.
    /// </summary>
    private const string kProgressFormat = "{0}mb / {1}mb";
    private const string kTimeFormat = "Time Remaining: {0:0.00} Seconds";
    private const string kSpeedFormat = "Current Speed: {0:0.00} KB/s";

    [SerializeField] private Text _progressLabel;
    [SerializeField] private Text _timeRemainingLabel;
	[SerializeField] private Text _currentSpeedLabel;
    [SerializeField] private Slider _progressBar;
    [SerializeField,Require] private AndroidOBBDownloaderBridgeBehaviour _obbDownloaderBridge;

    /// <summary>
    /// Total in MB from the last ProgressTotalUpdated. It stays 0 until a total arrives, and until
    /// then the slider is not updated.
    /// </summary>
    private float _progressTotal;
    private bool _downloadFinished;

	private void Awake()
	{
        _obbDownloaderBridge.ProgressTotalUpdated += ObbDownloaderBridge_ProgressTotalUpdated;
        _obbDownloaderBridge.ProgressUpdated += ObbDownloaderBridge_ProgressUpdated;
        _obbDownloaderBridge.TimeRemainingUpdated += ObbDownloaderBridge_TimeRemainingUpdated;
		_obbDownloaderBridge.CurrentSpeedUpdated += ObbDownloaderBridge_CurrentSpeedUpdated;
        _obbDownloaderBridge.DownloaderFinished += ObbDownloaderBridge_DownloaderFinished;
    }

    private void ObbDownloaderBridge_ProgressTotalUpdated(object sender, OBBInfoUpdatedEventArgs e)
    {
        // Example: 52428800 bytes / 1024 / 1024 = 50 MB.
        _progressTotal = e.Data / 1024f / 1024f; // Convert to MB
    }

    private void ObbDownloaderBridge_ProgressUpdated(object sender, OBBInfoUpdatedEventArgs e)
    {
        if (!_downloadFinished)
        {
            var progress = e.Data / 1024f / 1024f; // Convert to MB

            if (_progressLabel != null)
            {
                _progressLabel.text = GetProgressString(progress, _progressTotal);
            }

            // Skips the slider while the total is still nearly 0, so there is no division by zero.
            // Example: 12.5 MB of 50 MB sets the value to 0.25.
            if (!_progressTotal.NearlyEqual(0f))
            {
                _progressBar.value = progress / _progressTotal;
            }
        }
    }

    private string GetProgressString(float progress, float total)
    {
        var progressString = String.Format("{0:0.00}", progress);
        var totalString = String.Format("{0:0.00}", total);

        return String.Format(kProgressFormat, progressString, totalString);
    }

    private void ObbDownloaderBridge_TimeRemainingUpdated(object sender, OBBInfoUpdatedEventArgs e)
    {
        if (_timeRemainingLabel != null)
        {
            // Divides by 1000, so a reading of 90500 shows as 90.50 seconds.
            _timeRemainingLabel.text = String.Format(kTimeFormat, e.Data / 1000f);
        }
    }

	private void ObbDownloaderBridge_CurrentSpeedUpdated(object sender, OBBInfoUpdatedEventArgs e)
	{
		if (_currentSpeedLabel != null)
		{
			// Speed is shown as received, with no unit conversion.
			_currentSpeedLabel.text = String.Format(kSpeedFormat, e.Data);
		}
	}

    private void ObbDownloaderBridge_DownloaderFinished(object sender, EventArgs e)
    {
        // Set first so that progress events arriving afterwards cannot move the bar back below 1.
        _downloadFinished = true;
        _progressBar.value = 1f;

        if (_progressLabel != null)
        {
            _progressLabel.text = GetProgressString(_progressTotal, _progressTotal);
        }

        if (_timeRemainingLabel != null)
        {
            _timeRemainingLabel.text = String.Format(kTimeFormat, 0f);
        }

        if (_currentSpeedLabel != null)
        {
            _currentSpeedLabel.text = String.Format(kSpeedFormat, 0f);
        }
    }

    private void OnDestroy()
	{
        // Handlers are detached only while the bridge reference is still non-null.
        if (_obbDownloaderBridge != null)            
        {
            _obbDownloaderBridge.ProgressTotalUpdated -= ObbDownloaderBridge_ProgressTotalUpdated;
            _obbDownloaderBridge.ProgressUpdated -= ObbDownloaderBridge_ProgressUpdated;
            _obbDownloaderBridge.TimeRemainingUpdated -= ObbDownloaderBridge_TimeRemainingUpdated;
            _obbDownloaderBridge.CurrentSpeedUpdated -= ObbDownloaderBridge_CurrentSpeedUpdated;
            _obbDownloaderBridge.DownloaderFinished -= ObbDownloaderBridge_DownloaderFinished;
        }
    }
}
}
