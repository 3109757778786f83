/*
 * Submits an email address, with the outcome arriving through EmailRegistrationCompleted.
 */
using System;

namespace Email
{
    public interface IEmailRegistrator
    {
        event EventHandler<EmailRegistrationEventArgs> EmailRegistrationCompleted;

        void RegisterEmailAddress(string emailAddress);
    }
}
