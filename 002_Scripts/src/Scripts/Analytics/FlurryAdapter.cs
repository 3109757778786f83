/*
 * Thin wrapper over the Prime31 FlurryAnalytics static API, letting the rest of the code call it
 * through IFlurryAdapter. ApiKey and LogCrashes are read only by StartSession, so they must be set
 * before it is called.
 */
using System.Collections.Generic;
using Prime31;

namespace Scripts.Analytics
{
    public class FlurryAdapter : IFlurryAdapter
    {
        public string ApiKey { get; set; }
        public bool LogCrashes { get; set; }

        public void StartSession()
        {
            FlurryAnalytics.startSession(ApiKey, LogCrashes);
        }

        public void LogEvent(string name, bool isTimed)
        {
            FlurryAnalytics.logEvent(name, isTimed);
        }

        public void EndTimedEvent(string name)
        {
            FlurryAnalytics.endTimedEvent(name);
        }

        /// <summary>
        /// Uses the logEvent overload that also takes the parameter dictionary.
        /// </summary>
        public void LogParameterizedEvent(string name, Dictionary<string, string> parameters, bool isTimed)
        {
            FlurryAnalytics.logEvent(name, parameters, isTimed);
        }

        public void SetUserId(string userId)
        {
            FlurryAnalytics.setUserID(userId);
        }
    }
}
