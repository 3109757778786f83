/*
 * Logs an inspector-configured event by name through the analytics singleton and adds the
 * serialized key/value parameters when any are set. Its public LogEvent and EndTimedEvent are
 * called by other components, for example LogAnalyticsLifetimeTrackerBehaviour and
 * LogAnalyticsOnFirstRunBehaviour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Analytics
{
    public class LogAnalyticsEventBehaviour : MonoBehaviour
    {
        #region FIELDS

        // Tools
        [SerializeField]
        private string _eventName;

        [SerializeField]
        private bool _isTimedEvent;

        // Objects
        private IAnalyticsControl _analyticsControl;

        [SerializeField]
        private AnalyticParameter[] _parameters;

        #endregion FIELDS

        #region PROPERTIES

        /// <summary>
        /// Fetched from AnalyticsControlBehaviour.Instance on first use and cached after that.
        /// </summary>
        private IAnalyticsControl AnalyticsControlInstance
        {
            get
            {
                if (_analyticsControl == null)
                {
                    _analyticsControl = AnalyticsControlBehaviour.Instance;
                }

                return _analyticsControl;
            }
        }

        #endregion PROPERTIES

        #region METHODS

        /// <summary>
        /// A null or empty parameter array falls back to a plain event. Dictionary.Add throws
        /// ArgumentException on a duplicate ParameterKey and ArgumentNullException on a null key,
        /// so keys must be set and unique.
        /// </summary>
        public void LogEvent()
        {
            if (!ReferenceEquals(_parameters, null) && _parameters.Length > 0)
            {
                Dictionary<string, string> paramDict = new Dictionary<string, string>();
                for (int i = 0; i < _parameters.Length; i++)
                {
                    paramDict.Add(_parameters[i].ParameterKey, _parameters[i].ParameterValue);
                }

                AnalyticsControlInstance.LogParameterizedEvent(_eventName, paramDict, _isTimedEvent);
            }
            else
            {
                AnalyticsControlInstance.LogEvent(_eventName, _isTimedEvent);
            }
        }

        /// <summary>
        /// Uses the same serialized name that LogEvent sends, so the two calls refer to one event.
        /// </summary>
        public void EndTimedEvent()
        {
            AnalyticsControlInstance.EndTimedEvent(_eventName);
        }

        #endregion METHODS
    }
}
