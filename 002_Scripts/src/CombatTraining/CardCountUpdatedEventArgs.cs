using System;

namespace CombatTraining
{
    /// <summary>
    /// Event args that accompany the CardCountUpdated event for a <see cref="IUniqueCardCountProvider"/>
    /// </summary>
    public class CardCountUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the unique card count at the time the event was raised; it cannot change
        /// afterwards.
        /// </summary>
        private int _cardCount;

        public CardCountUpdatedEventArgs(int cardCount)
        {
            _cardCount = cardCount;
        }

        /// <summary>
        /// Number of cards
        /// </summary>
        public int CardCount
        {
            // Conditions compare this value with their threshold instead of asking the provider
            // again.
            get { return _cardCount; }
        }
    }
}
