/*
 * Local component that implements IAnalyticsControl by forwarding each call to
 * AnalyticsControlBehaviour.Instance, so scene objects can reference it instead of the singleton.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Analytics
{
    public class AnalyticsControlContainerBehaviour : MonoBehaviour, IAnalyticsControl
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
        /// Looked up on the first call and cached, so the singleton must exist by then. The null
        /// test is a reference comparison on an interface type, not Unity's overloaded ==, so a
        /// cached singleton that is later destroyed is not looked up again.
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
