/*
 * Forwards every analytics call unchanged to the IFlurryAdapter given at construction, so callers
 * depend on IAnalyticsControl instead of on a concrete adapter.
 */
using System.Collections.Generic;

namespace Scripts.Analytics
{
    public class AnalyticsControl : IAnalyticsControl
    {
        #region FIELDS

        // Objects
        private IFlurryAdapter _flurry;

        #endregion FIELDS

        #region CONSTRUCTORS

        /// <summary>
        /// The adapter is stored as given with no null check, so a null here only fails later, when
        /// a method is called on it.
        /// </summary>
        public AnalyticsControl(IFlurryAdapter flurry)
        {
            _flurry = flurry;
        }

        #endregion CONSTRUCTORS

        #region METHODS

        public void StartAnalytics()
        {
            _flurry.StartSession();
        }

        public void LogEvent(string eventName, bool timedEvent)
        {
            _flurry.LogEvent(eventName, timedEvent);
        }

        public void LogParameterizedEvent(string name, Dictionary<string, string> parameters, bool isTimed)
        {
            _flurry.LogParameterizedEvent(name, parameters, isTimed);
        }

        public void EndTimedEvent(string expectedName)
        {
            _flurry.EndTimedEvent(expectedName);
        }

        #endregion METHODS

    }
}
