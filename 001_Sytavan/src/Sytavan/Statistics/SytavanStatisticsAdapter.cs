/*
 * Records usage statistics by sending q-type sistrs to NativeBridge directly, without a toy
 * handle. One sistr is sent at construction to start the native statistics engine on a database
 * path. Another pushes stored stats to the endpoint, and poststat sistrs carry the events. Every
 * event includes the current session id and the event name under the type key, and StartSession
 * replaces that id.
 */
using System;
using System.Collections.Generic;
using Sytavan.Bridge;
using UnityEngine;

namespace Sytavan.Statistics
{
    public class SytavanStatisticsAdapter
    {
        const string _sessionIdKey = "sessionid";
        const string _endpointKey = "endpoint";
        const string _typeKey = "type";
        const string _dbPathKey = "db";

        const string _postStatSistrName = "poststat";
        const string _pushStatsSistrName = "pushstats";
        const string _initStatEngineSistrName = "initstats";

        string _endpoint;
        /// <summary>
        /// An id exists from construction, so events logged before StartSession are still grouped
        /// under one session.
        /// </summary>
        Guid _currentSessionId = Guid.NewGuid();
        public SytavanStatisticsAdapter(string dbfilename, string endpoint)
        {
            _endpoint = endpoint;
            InitStatEngine(dbfilename);
        }

        void InitStatEngine(string dbPath)
        {
            IDictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { _dbPathKey, dbPath}   
            };

            NativeBridge.SendSistr(SistrFactory.MakeSistr('q', _initStatEngineSistrName, dictionary));
        }

        public void PushStatsToEndpoint()
        {
            IDictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { _endpointKey, _endpoint}   
            };

            NativeBridge.SendSistr(SistrFactory.MakeSistr('q', _pushStatsSistrName, dictionary));
        }

        public void StartSession()
        {
            _currentSessionId = Guid.NewGuid();
        }

        public void LogEvent(string name, bool isTimed)
        {
            IDictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { _sessionIdKey, _currentSessionId.ToString() },
                { _typeKey, name }
            };

            if(isTimed)
            {
                // The start time is Unity's Time.fixedTime cast to int, which truncates, so 12.8
                // seconds is sent as 12. EndTimedEvent sends timer_end the same way, under the
                // same session id and name.
                dictionary.Add("timer_start", "" + (int)Time.fixedTime);
            }

            NativeBridge.SendSistr(SistrFactory.MakeSistr('q', _postStatSistrName, dictionary));
        }

        public void LogParameterizedEvent(string name, Dictionary<string, string> parameters, bool isTimed)
        {
            IDictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { _sessionIdKey, _currentSessionId.ToString() },
                { _typeKey, name }
            };

            // Dictionary.Add throws ArgumentException if a parameter key is sessionid or type,
            // because those keys are already present. On a timed event it also throws if a
            // parameter key is timer_start, because that key is added next.
            foreach (var entry in parameters)
            {
                dictionary.Add(entry.Key, entry.Value);
            }

            if(isTimed)
            {
                 dictionary.Add("timer_start", "" + (int)Time.fixedTime);
            }
           
            NativeBridge.SendSistr(SistrFactory.MakeSistr('q', _postStatSistrName, dictionary));
        }

        public void EndTimedEvent(string name)
        {
            IDictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                { _sessionIdKey, _currentSessionId.ToString() },
                { _typeKey, name }
            };

            dictionary.Add("timer_end", "" + (int)Time.fixedTime);
            NativeBridge.SendSistr(SistrFactory.MakeSistr('q', _postStatSistrName, dictionary));
        }
    }
}
