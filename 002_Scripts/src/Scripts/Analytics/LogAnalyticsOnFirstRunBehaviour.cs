/*
 * Logs the referenced analytics event once in Start, but only when the launch count provider
 * reports exactly one launch.
 */
using Attributes;
using Scripts.RateMeDialog;
using UnityEngine;

namespace Scripts.Analytics
{
    public class LogAnalyticsOnFirstRunBehaviour : MonoBehaviour
    {
        #region FIELDS

        // Objects
        [SerializeField,
         Require]
        private LaunchCountProviderBehaviour _launchCountProvider;

        [SerializeField,
         Require]
        private LogAnalyticsEventBehaviour _logAnalytics;

        #endregion FIELDS

        #region METHODS

        private void Start()
        {
            // A count of 0, or of 2 and above, logs nothing.
            if (_launchCountProvider.LaunchCount == 1)
            {
                _logAnalytics.LogEvent();
            }
        }

        #endregion METHODS
    }
}
