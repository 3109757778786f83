/*
 * Declares analytics startup, plain and parameterized event logging with a timed flag, and an
 * EndTimedEvent call taking the event name.
 */
using System.Collections.Generic;

namespace Scripts.Analytics
{
    public interface IAnalyticsControl
    {
        void StartAnalytics();

        void LogEvent(string eventName, bool timedEvent);

        void EndTimedEvent(string eventName);

        void LogParameterizedEvent(string name, Dictionary<string, string> parameters, bool isTimed);
    }
}
