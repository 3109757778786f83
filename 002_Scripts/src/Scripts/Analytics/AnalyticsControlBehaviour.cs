/*
 * Scene singleton that implements IAnalyticsControl by delegating each call to an AnalyticsControl
 * built around the FlurryAdapterBehaviour assigned in the inspector. Other components reach it
 * through AnalyticsControlBehaviour.Instance, so analytics calls from anywhere end up in that one
 * adapter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Analytics
{
    public class AnalyticsControlBehaviour : SingletonBehaviour<AnalyticsControlBehaviour>, IAnalyticsControl
    {
        #region FIELDS

        // Objects
        [SerializeField]
        private FlurryAdapterBehaviour _flurryAdapter;
        private AnalyticsControl _analyticsControl;

        #endregion FIELDS

        #region METHODS

        /// <summary>
        /// Built on the first call, so the serialized adapter is read at that moment; if it is
        /// unassigned then, the control keeps wrapping that value, since nothing rebuilds it later.
        /// </summary>
        private AnalyticsControl AnalyticsControl
        {
            get
            {
                if (_analyticsControl == null)
                {
                    _analyticsControl = new AnalyticsControl(_flurryAdapter);
                }

                return _analyticsControl;
            }
        }

        public void StartAnalytics()
        {
            AnalyticsControl.StartAnalytics();
        }

        public void LogEvent(string eventName, bool timedEvent)
        {
            AnalyticsControl.LogEvent(eventName, timedEvent);
        }

        public void EndTimedEvent(string eventName)
        {
            AnalyticsControl.EndTimedEvent(eventName);
        }

        public void LogParameterizedEvent(string name, Dictionary<string, string> parameters, bool isTimed)
        {
            AnalyticsControl.LogParameterizedEvent(name, parameters, isTimed);
        }

        #endregion METHODS
    }
}
