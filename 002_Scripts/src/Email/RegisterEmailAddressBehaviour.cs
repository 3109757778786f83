/*
 * Submits an email address to a remote tracking service in two form posts and reports a single
 * outcome. RegisterEmailAddress stores the address and starts PostRegistration; only if that
 * request ends without error does PostTag send a second post to the same URL that adds the
 * configured tag. The event then carries Success, or Error if either request failed, while
 * CancelEmailRegistration reports Skipped at once.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Email
{
    public class RegisterEmailAddressBehaviour : MonoBehaviour, IEmailRegistrator
    {
        public event EventHandler<EmailRegistrationEventArgs> EmailRegistrationCompleted;

        /// <summary>
        /// Read by both posts and by the event, so it holds the address from the most recent call.
        /// </summary>
        private string _emailAddress;

        [SerializeField] private string _authToken = "YOUR_VERO_AUTH_TOKEN";
        [SerializeField] private string _registerEmailURL = "https://api.getvero.com/api/v2/users/track";
        [SerializeField] private string _tag = "[forceband-in-app]";

        public void RegisterEmailAddress(string emailAddress)
        {
            _emailAddress = emailAddress;
            StartCoroutine(PostRegistration());
        }

        public void CancelEmailRegistration()
        {
            // Only raises the event; a post already in flight keeps running and can raise its own
            // result later.
            SendRegistrationCompletedEvent(EmailRegistrationResult.Skipped);
        }

        private IEnumerator PostRegistration()
        {

            WWWForm WWWC = new WWWForm();
            WWWC.headers["Content-Type"] = "application/x-www-form-urlencoded";
            WWWC.AddField("auth_token", _authToken);
            WWWC.AddField("id", _emailAddress);
            WWWC.AddField("email", _emailAddress);
            // The data field is a JSON string with a tags entry, sent as a single form value.
            WWWC.AddField("data", "{\"tags\":\"forceband-in-app\"}");

            WWW www = new WWW(_registerEmailURL, WWWC);
            yield return www;

            HandleRegistrationResponse(www);
        }

        private IEnumerator PostTag()
        {
            WWWForm WWWC = new WWWForm();
            WWWC.headers["Content-Type"] = "application/x-www-form-urlencoded";
            WWWC.AddField("auth_token", _authToken);
            WWWC.AddField("id", _emailAddress);
            WWWC.AddField("add", _tag);

            WWW www = new WWW(_registerEmailURL, WWWC);
            yield return www;

            HandleTagResonse(www);

        }

        private void HandleRegistrationResponse(WWW www)
        {
            if(WasSuccessful(www))
            {
                StartCoroutine(PostTag());
            }
            else
            {
                SendRegistrationCompletedEvent(EmailRegistrationResult.Error);
            }
        }

        private void HandleTagResonse(WWW www)
        {
            if (WasSuccessful(www))
            {
                SendRegistrationCompletedEvent(EmailRegistrationResult.Success);
            }
            else
            {
                SendRegistrationCompletedEvent(EmailRegistrationResult.Error);
            }
        }

        private bool WasSuccessful(WWW www)
        {
            // Success means the request produced no error text; the response body is not
            // inspected.
            if (string.IsNullOrEmpty(www.error))
            {
                return true;
            }
            return false;
        }

        private void SendRegistrationCompletedEvent(EmailRegistrationResult result)
        {
            if(EmailRegistrationCompleted != null)
            {
                // Handlers get a new args object each time; with no subscribers the result is
                // dropped.
                EmailRegistrationCompleted(this, new EmailRegistrationEventArgs() { Result = result, EmailAddress = _emailAddress });
            }
        }

    }
}
