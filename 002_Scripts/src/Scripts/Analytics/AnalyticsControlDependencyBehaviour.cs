/*
 * Local component that implements IAnalyticsControl by passing every call through to
 * AnalyticsControlBehaviour.Instance, so objects can depend on it rather than on the singleton
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Analytics
{
    public class AnalyticsControlDependencyBehaviour : MonoBehaviour, IAnalyticsControl
    {
        #region FIELDS

        // Objects
        private IAnalyticsControl _analyticsControl;

        #endregion FIELDS

        #region METHODS

        public void StartAnalytics()
        {
            AnalyticsControlInstance.StartAnalytics();
        }

        public void LogEvent(string eventName, bool timedEvent)
        {
            AnalyticsControlInstance.LogEvent(eventName, timedEvent);
        }

        public void EndTimedEvent(string eventName)
        {
            AnalyticsControlInstance.EndTimedEvent(eventName);
        }

        public void LogParameterizedEvent(string name, Dictionary<string, string> parameters, bool isTimed)
        {
            AnalyticsControlInstance.LogParameterizedEvent(name, parameters, isTimed);
        }

        #endregion METHODS

        #region PROPERTIES

        /// <summary>
        /// Resolved on first use and then cached; the singleton has to exist at that point. Because
        /// the field is an interface, == null compares references only, so a destroyed singleton
        /// stays cached and is not fetched again.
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
    }
}
