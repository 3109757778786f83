// Stand-in for the Prime31 Flurry analytics plug-in (class FlurryAnalytics). Nothing is sent:
// the session, the user id and every event are recorded in memory, where tests read them through
// the members marked as the stand-in's own.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class FlurryAnalytics
    {
        private static readonly List<FlurryEventRecord> EventList = new List<FlurryEventRecord>();

        /// <summary>Not part of the real plug-in: the key given to the last startSession, or null.</summary>
        public static string SessionApiKey { get; private set; }

        /// <summary>Not part of the real plug-in: the crash flag given to the last startSession.</summary>
        public static bool SessionLogsCrashes { get; private set; }

        /// <summary>Not part of the real plug-in: the id given to the last setUserID, or null.</summary>
        public static string UserId { get; private set; }

        /// <summary>Not part of the real plug-in: every event logged so far, oldest first.</summary>
        public static IList<FlurryEventRecord> Events
        {
            get { lock (EventList) { return EventList.ToArray(); } }
        }

        /// <summary>Not part of the real plug-in: forgets the session, the user id and all events.</summary>
        public static void ClearRecords()
        {
            lock (EventList)
            {
                EventList.Clear();
            }

            SessionApiKey = null;
            SessionLogsCrashes = false;
            UserId = null;
        }

        public static void startSession(string apiKey, bool enableCrashReporting)
        {
            SessionApiKey = apiKey;
            SessionLogsCrashes = enableCrashReporting;
        }

        public static void logEvent(string eventName, bool isTimed)
        {
            Record(eventName, null, isTimed);
        }

        public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
        {
            Record(eventName, parameters, isTimed);
        }

        /// <summary>
        /// Ends the latest still-running timed event of that name; without one, nothing happens.
        /// </summary>
        public static void endTimedEvent(string eventName)
        {
            lock (EventList)
            {
                for (var i = EventList.Count - 1; i >= 0; i--)
                {
                    var record = EventList[i];
                    if (record.IsTimed && !record.HasEnded && record.Name == eventName)
                    {
                        record.EndTime = Time.realtimeSinceStartup;
                        return;
                    }
                }
            }
        }

        public static void setUserID(string userId)
        {
            UserId = userId;
        }

        private static void Record(string eventName, Dictionary<string, string> parameters, bool isTimed)
        {
            var record = new FlurryEventRecord(
                eventName,
                parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters),
                isTimed,
                Time.realtimeSinceStartup);
            lock (EventList)
            {
                EventList.Add(record);
            }
        }
    }

    /// <summary>
    /// Not part of the real plug-in: one recorded event. Parameters are copied when logged.
    /// </summary>
    public sealed class FlurryEventRecord
    {
        internal FlurryEventRecord(string name, Dictionary<string, string> parameters, bool isTimed, float startTime)
        {
            Name = name;
            Parameters = parameters;
            IsTimed = isTimed;
            StartTime = startTime;
            EndTime = -1f;
        }

        public string Name { get; private set; }

        public IDictionary<string, string> Parameters { get; private set; }

        public bool IsTimed { get; private set; }

        /// <summary>Time.realtimeSinceStartup when logged.</summary>
        public float StartTime { get; private set; }

        /// <summary>Time.realtimeSinceStartup when a timed event was ended, else -1.</summary>
        public float EndTime { get; internal set; }

        public bool HasEnded
        {
            get { return EndTime >= 0f; }
        }
    }
}
