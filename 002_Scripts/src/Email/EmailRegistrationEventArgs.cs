/*
 * Carries a registration outcome and the address it concerns to event handlers.
 */
using System;

namespace Email
{
    public sealed class EmailRegistrationEventArgs : EventArgs
    {
        public EmailRegistrationResult Result;
        public string EmailAddress;
    }
}
