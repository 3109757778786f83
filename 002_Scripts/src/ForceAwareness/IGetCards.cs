/*
 * Requests and opens cards, reporting success through FoundCard and failure through
 * FailedToGetCard, and exposes an unopened holocron count.
 */
using System;
using StaticData;

namespace ForceAwareness
{
    public interface IGetCards
    {
        event EventHandler<FoundCardEventArgs> FoundCard;
        event EventHandler<GetCardFailureEventArgs> FailedToGetCard;
        int UnopenedHolocronCount { get; }

        void RequestCard();
        void OpenCard(ForceAwarenessCardDefinition card);
    }
}
