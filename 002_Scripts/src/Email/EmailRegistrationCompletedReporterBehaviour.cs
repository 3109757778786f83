/*
 * Relays the end of an email registration to the monitor base class as a plain report. It
 * subscribes in Awake and unsubscribes in OnDestroy, where Unity's null check also covers a
 * registrar that was already destroyed.
 */
using System;
using ModulePresentationV2;
using UnityEngine;

namespace Email
{
    public class EmailRegistrationCompletedReporterBehaviour : AbstractMonitorBehaviour
    {
        [Attributes.Require][SerializeField] private RegisterEmailAddressBehaviour _emailAddressRegistrator;

        private void Awake()
        {
            _emailAddressRegistrator.EmailRegistrationCompleted += EmailAddressRegistrator_EmailRegistrationCompleted;
        }

        /// <summary>
        /// Every outcome, whether Success, Error or Skipped, gives the same report, since the event
        /// arguments are ignored.
        /// </summary>
        private void EmailAddressRegistrator_EmailRegistrationCompleted(object sender, EmailRegistrationEventArgs e)
        {
            OnReported(EventArgs.Empty);
        }

        private void OnDestroy()
        {
            if(_emailAddressRegistrator != null)
            {
                _emailAddressRegistrator.EmailRegistrationCompleted -= EmailAddressRegistrator_EmailRegistrationCompleted;
            }
        }
    }
}
