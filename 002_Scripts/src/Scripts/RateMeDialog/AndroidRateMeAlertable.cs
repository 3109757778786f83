/*
 * An Android rate-prompt alert that exposes text properties and two outcome events. Alert
 * registers listeners and logs. Each outcome handler raises its event, Declined or Rated, and then
 * unregisters, so one answer ends the exchange.
 */
using System;
using UnityEngine;

namespace Scripts.RateMeDialog
{
    public class AndroidRateMeAlertable : IRateMeAlertable
    {
        public event EventHandler<EventArgs> Declined;
        public event EventHandler<EventArgs> Rated;
        public string Title { get; set; }
        public string Message { get; set; }
        public string RemindButtonString { get; set; }
        public string NoButtonString { get; set; }
        public string YesButtonString { get; set; }
        
        public void Alert()
        {
            RegisterEvents();
            Debug.Log("AndroidRateMeAlertable+Alert");
        }

        private void RegisterEvents()
        {
        }

        private void EtceteraAndroidManager_askForReviewDontAskAgainEvent()
        {
            // The event is raised only when something subscribed, because an event with no
            // handlers is null in C# and invoking it would throw.
            if (Declined != null)
            {
                Declined(this, EventArgs.Empty);
            }

            UnregisterEvents();
        }

        private void UnregisterEvents()
        {
        }

        private void EtceteraAndroidManager_askForReviewWillOpenMarketEvent()
        {
            if (Rated != null)
            {
                Rated(this, EventArgs.Empty);
            }

            UnregisterEvents();
        }
    }
}
