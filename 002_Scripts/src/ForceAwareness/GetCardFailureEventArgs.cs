/*
 * Event data for a failed card fetch, carrying why it failed: no cards left or a failed
 * connection.
 */
using System;

namespace ForceAwareness
{
    public class GetCardFailureEventArgs : EventArgs
    {
        public enum FailureReason
        {
            NoCardsLeft,
            FailedToConnect
        }

        public GetCardFailureEventArgs(FailureReason reason)
        {
            Reason = reason;
        }

        public FailureReason Reason { get; private set; }
    }
}
