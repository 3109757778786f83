/*
 * Holds the owned cards. Local queries, counts and additions return their results directly.
 * Updating the inventory, opening cards and identifying holocrons use Async methods that return
 * nothing, so their results are expected through InventoryUpdated, CardsOpened and
 * IdentifiedHolocron.
 */
using System;
using System.Collections.Generic;
using StaticData;
using WebServices;

namespace ForceAwareness
{
    public interface ICardInventory
    {
        event EventHandler<CardIdentifiedEventArgs> IdentifiedHolocron;
        event EventHandler<CardListEventArgs> InventoryUpdated;
        event EventHandler<CardListEventArgs> CardsOpened;

        List<int> GetIdsOwned();
        List<ICard> GetCardsOwned();
        List<ICard> GetUnopenedHolocrons();

        bool HasUnopenedHolocrons();
        int CountUnopenedHolocrons();
        int CountCardsOwned();

        void AddCardToInventory(ICard card);
        /// <summary>
        /// Try pattern: returns whether the id is present and hands back the card through the out
        /// parameter.
        /// </summary>
        bool TryGetCard(int id, out ICard card);

        void WriteInventory();

        void UpdateInventoryAsync();
        /// <summary>
        /// Opening is overloaded to take an id, an ICard or a card definition.
        /// </summary>
        void OpenCardAsync(int cardId);
        void OpenCardAsync(ICard card);
        void OpenCardAsync(ForceAwarenessCardDefinition cardDef);

        void IdentifyHolocronsAsync(Dictionary<Rarity, int> holocronRarities);
        void IdentifyHolocronAsync(Rarity holocronRarity);

        void IdentifyHolocronsClientSide(Rarity holocronRarity);
    }
}
