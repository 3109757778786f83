/*
 * Sends each analytics call to two sinks: Flurry through a lazily built FlurryAdapter, and the
 * Sytavan statistics store through a lazily built SytavanStatisticsAdapter. On Start it requests a
 * web page and, if that request succeeds, enables sending. After that, each logging call restarts
 * a five-second timer that then pushes stored statistics to the endpoint, so a burst of events
 * leads to one push. Before the check finishes, or if it fails, events still go to both adapters
 * but no push is scheduled; SetUserId reaches Flurry only.
 */
using System.Collections;
using System.Collections.Generic;
using Sytavan;
using Sytavan.Statistics;
using UnityEngine;

namespace Scripts.Analytics
{
    public class FlurryAdapterBehaviour : MonoBehaviour, IFlurryAdapter
    {
        #region FIELDS

        // Tools
        [SerializeField]
        private string _apiKey = "YOUR_FLURRY_IOS_API_KEY";

        [SerializeField]
        private string _androidApiKey = "YOUR_FLURRY_ANDROID_API_KEY";

        [SerializeField]
        private bool _logCrashes = true;

        [SerializeField]
        private string _sytavanDebugEndpoint = "https://staging.ingest.example/api/v1/ingress/app/forceband";

        [SerializeField]
        private string _sytavanReleaseEndpoint = "https://ingest.example/api/v1/ingress/app/forceband";

        [SerializeField]
        private string _sytavanDB = "sytavan_analytics";

        // Objects
        private bool _canSend = false;
        private ForceBandToy _forcebandToy;
        private FlurryAdapter _flurryAdapter;
        private SytavanStatisticsAdapter _sytavanAnalyticsAdapter;
        /// <summary>
        /// Handle of the pending delayed push, kept so the next event can cancel it and restart the
        /// delay.
        /// </summary>
        private Coroutine _pushStatsCoroutine;

        #endregion FIELDS

        #region PROPERTIES

        /// <summary>
        /// Built on first use. The platform picks the serialized key: Android gets _androidApiKey,
        /// and every other platform, the editor included, gets _apiKey. LogCrashes is copied once
        /// here, so later changes to _logCrashes have no effect.
        /// </summary>
        private FlurryAdapter FlurryAdapter
        {
            get
            {
                if (_flurryAdapter == null)
                {
                    _flurryAdapter = new FlurryAdapter();
                    if (Application.platform == RuntimePlatform.Android) // Android
                    {
                        _flurryAdapter.ApiKey = _androidApiKey;
                    }
                    else
                    {
                        _flurryAdapter.ApiKey = _apiKey;
                    }
                    _flurryAdapter.LogCrashes = _logCrashes;
                }
                return _flurryAdapter;
            }
        }

        private SytavanStatisticsAdapter SytavanStatisticsAdapter
        {
            get
            {
                // Created once on first use; Debug.isDebugBuild is true in the editor and
                // development builds, so those send to the debug endpoint. The statistics store
                // lives under the temporary cache path, named by _sytavanDB.
                if (ReferenceEquals(_sytavanAnalyticsAdapter, null))
                {
                    string destinationUrl = Debug.isDebugBuild ? _sytavanDebugEndpoint : _sytavanReleaseEndpoint;
                    Debug.Log("FlurryAdapterBehaviour + Returning statistics adapter with endpoint: " + destinationUrl);
                    _sytavanAnalyticsAdapter = new SytavanStatisticsAdapter(System.IO.Path.Combine(global::Utilities.TemporaryCachePathUtility.TemporaryCachePath, _sytavanDB), destinationUrl);
                }
                return _sytavanAnalyticsAdapter;
            }
        }

        #endregion PROPERTIES

        /// <summary>
        /// Sending stays disabled until the connectivity coroutine completes, so any event logged
        /// before then schedules no push.
        /// </summary>
        private void Start()
        {
            //Check internet connection
            StartCoroutine(checkInternetConnection());
        }

        /// <summary>
        /// Clears the send flag so that later logging calls on this object schedule no push.
        /// </summary>
        void OnDestroy()
        {
            _canSend = false;
        }

        /// <summary>
        /// Any request error, not only a missing connection, leaves sending disabled; the check
        /// runs once per Start and is not retried.
        /// </summary>
        IEnumerator checkInternetConnection()
        {
            WWW www = new WWW("https://www.bing.com/");
            yield return www;
            if (www.error != null)
            {
                _canSend = false;
            }
            else
            {
                _canSend = true;
            }
        }

        /// <summary>
        /// The session is started on both sinks before a push is scheduled.
        /// </summary>
        public void StartSession()
        {
            FlurryAdapter.StartSession();
            SytavanStatisticsAdapter.StartSession();
            PushStats();
        }

        public void LogEvent(string name, bool isTimed)
        {
            FlurryAdapter.LogEvent(name, isTimed);
            SytavanStatisticsAdapter.LogEvent(name, isTimed);
            PushStats();
        }

        public void LogParameterizedEvent(string name, Dictionary<string, string> parameters, bool isTimed)
        {
            FlurryAdapter.LogParameterizedEvent(name, parameters, isTimed);
            SytavanStatisticsAdapter.LogParameterizedEvent(name, parameters, isTimed);
            PushStats();
        }

        public void SetUserId(string userId)
        {
            FlurryAdapter.SetUserId(userId);
        }

        public void EndTimedEvent(string name)
        {
            FlurryAdapter.EndTimedEvent(name);
            SytavanStatisticsAdapter.EndTimedEvent(name);
            PushStats();
        }

        /// <summary>
        /// Reading or writing the key builds the Flurry adapter if needed; a new key only takes
        /// effect at the next StartSession, since that is where FlurryAdapter reads it.
        /// </summary>
        public string ApiKey
        {
            get
            {
                return FlurryAdapter.ApiKey;
            }
            set
            {
                FlurryAdapter.ApiKey = value;
            }
        }

        public bool LogCrashes
        {
            get
            {
                return FlurryAdapter.LogCrashes;
            }
            set
            {
                FlurryAdapter.LogCrashes = value;
            }
        }

        /// <summary>
        /// Debounces pushes: each call cancels any pending timer and starts a new one, so events at
        /// 0 s, 2 s and 4 s give a single push at 9 s.
        /// </summary>
        private void PushStats()
        {
            if (_canSend)
            {
                if (!ReferenceEquals(_pushStatsCoroutine, null))
                {
                    StopCoroutine(_pushStatsCoroutine);
                }
                _pushStatsCoroutine = StartCoroutine(PushStatsOnTimer());
            }
        }

        /// <summary>
        /// Pushes whatever the statistics adapter holds once the five seconds have passed, not a
        /// snapshot taken when the timer started.
        /// </summary>
        private IEnumerator PushStatsOnTimer()
        {
            yield return new WaitForSeconds(5f);
            SytavanStatisticsAdapter.PushStatsToEndpoint();
        }
    }
}
