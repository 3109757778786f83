/*
 * Asks a remote endpoint for the age of consent once, at Start, and publishes the result through
 * AgeOfConsentCheckStatus and AgeOfConsent. The status reads Undetermined until the request
 * finishes, then becomes Succeeded with the parsed age, or Failed on timeout, network error or an
 * unusable body.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;

namespace FTUE
{
    public class CheckForAgeOfConsentSingletonBehaviour : SingletonBehaviour<CheckForAgeOfConsentSingletonBehaviour>, IAgeOfConsentChecker
    {
        private const string _kAgeGatorEndpoint = "https://age-check.example/";

        public AgeOfConsentCheckStatus AgeOfConsentCheckStatus { get; set; }

        public int AgeOfConsent { get; private set; }

        void Start()
        {
            AgeOfConsentCheckStatus = AgeOfConsentCheckStatus.Undetermined;
            StartCoroutine(PingEndpointForAgeOfConsent());
        }

        private IEnumerator PingEndpointForAgeOfConsent()
        {
            // The request starts as soon as it is constructed; the loop below only polls it.
            var ageOfConsentRequest = new WWW(_kAgeGatorEndpoint);
            bool timedOut = false;

            float timer = 0.0f;
            float timeout = 10.0f;

            // The timer adds each frame's delta before yielding, so the limit is about ten seconds
            // of time scaled by Time.timeScale; once the limit is reached the loop leaves without
            // waiting any longer for the request.
            while (!ageOfConsentRequest.isDone)
            {
                timer += Time.deltaTime;

                if (timer >= timeout)
                {
                    timedOut = true;
                    break;
                }

                yield return null;
            }
                
            if (!timedOut && string.IsNullOrEmpty(ageOfConsentRequest.error))
            {
                // The response should be a JSON object with an AgeGate field.
                var responseObject = JSON.Parse(ageOfConsentRequest.text) as JSONClass;
                // AgeOfConsent keeps its default of zero unless this parse succeeds.
                int ageOfConsent;
                // If the body is not an object, or AgeGate is missing or not an integer, the
                // check has failed.
                if (responseObject != null && int.TryParse(responseObject["AgeGate"], out ageOfConsent))
                {
                    AgeOfConsent = ageOfConsent;
                    Debug.LogFormat("Age of consent received: {0}", AgeOfConsent);
                    AgeOfConsentCheckStatus = AgeOfConsentCheckStatus.Succeeded;
                }
                else
                {
                    AgeOfConsentCheckStatus = AgeOfConsentCheckStatus.Failed;
                }
            }
            else
            {
                ageOfConsentRequest.Dispose();
                AgeOfConsentCheckStatus = AgeOfConsentCheckStatus.Failed;
            }
        }
    }
}
