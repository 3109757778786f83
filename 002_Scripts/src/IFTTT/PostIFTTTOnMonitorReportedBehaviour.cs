/*
 * Sends an authenticated POST each time the assigned monitor reports, but only while SytavanAuth
 * reports a signed-in user. The request runs in a coroutine. EventPosted fires as soon as the
 * request starts; EventSucceeded or EventFailed fires when it completes, depending on whether the
 * request has an error. The ReportOnIFTTTEvent behaviours subscribe to these events and pass them
 * on as monitor reports. The body carries only a creation timestamp, and the URL adds the event
 * name to a production or staging base chosen by SytavanAuth.
 */
using System;
using System.Collections;
using UnityEngine;

using ModulePresentationV2;

namespace IFTTT
{
    public class PostIFTTTOnMonitorReportedBehaviour : MonoBehaviour
    {
        private const string DEV_ENDPOINT = "https://ifttt-staging.api.example/api/v1/ingress";
        private const string RELEASE_ENDPOINT = "https://ifttt.api.example/api/v1/ingress";

        /// <summary>
        /// These are public delegate fields, not events, so each raise checks for null in case
        /// there are no subscribers.
        /// </summary>
        public EventHandler<IFTTTEventArgs> EventPosted;
        public EventHandler<IFTTTEventArgs> EventSucceeded;
        public EventHandler<IFTTTEventArgs> EventFailed;

        [Attributes.Require]
        [SerializeField]
        private AbstractMonitorBehaviour _monitor;

        private SytavanAuth _auth;
        private SytavanAuth Auth
        {
            get
            {
                // Cached after the first non-null lookup. If the singleton is missing, later
                // accesses look it up again.
                if (_auth == null)
                {
                    _auth = SytavanAuth.Instance;
                }

                return _auth;
            }
        }

        [SerializeField]
        private string _eventName = "push";

        private void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        private void Monitor_Reported(object sender, EventArgs e)
        {
            // When the user is not authenticated, the report is dropped, not queued.
            if (Auth.IsAuthenticated)
            {
                StartCoroutine(PostEvent(ConstructURL()));
            }
        }
            
        private IEnumerator PostEvent(string url)
        {
            WWW request = Auth.StartAuthenticatedRequest(url, GetJSONString());

            if (EventPosted != null)
            {
                EventPosted(this, new IFTTTEventArgs(_eventName));
            }

            yield return request;
            // An empty error string counts as success. Any error text counts as failure.
            if (string.IsNullOrEmpty(request.error))
            {
                Debug.Log(_eventName + " POST success");
                if (EventSucceeded != null)
                {
                    EventSucceeded(this, new IFTTTEventArgs(_eventName));
                }
            } 
            else 
            {
                Debug.Log(_eventName + " POST error: " + request.error);
                if (EventFailed != null)
                {
                    EventFailed(this, new IFTTTEventArgs(_eventName));
                }
            }
        }

        private string ConstructURL()
        {
            // Example: with the default event name "push", the URL is the chosen base followed by
            // "/push".
            if (Auth.UseProductionEndpoints)
                return "https://ifttt.api.example/api/v1/ingress/" + _eventName;
            else
                return "https://ifttt-staging.api.example/api/v1/ingress/" + _eventName;
        }

        private string ConstructNewURL()
        {
            if (Auth.UseProductionEndpoints)
                return RELEASE_ENDPOINT;
            else
                return DEV_ENDPOINT;
        }

        private string GetJSONString()
        {
            SimpleJSON.JSONClass node = new SimpleJSON.JSONClass();
            // Formats the current UTC time to the second with a literal trailing Z.
            node["created_at"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            string jsonString = node.ToString();

            return jsonString;
        }

        private string GetNewJSONString()
        {
            SimpleJSON.JSONClass node = new SimpleJSON.JSONClass();
            node["CreatedAt"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            node["Event"] = _eventName;
            string jsonString = node.ToString();

            return jsonString;
        }

        private void OnDestroy()
        {
            if (_monitor != null)
                _monitor.Reported -= Monitor_Reported;
        }

        #region Event Args

        public class IFTTTEventArgs : EventArgs
        {
            public IFTTTEventArgs(string eventName) { EventName = eventName; }
            public string EventName { get; private set; }
        }

        #endregion
    }
}
