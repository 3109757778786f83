/*
 * Keeps the user's card inventory as a dictionary of ICard entries keyed by card id, loaded at
 * Start and saved to local storage through CardInventoryStorage, with an online branch that goes
 * through the serialized web interface instead. Awake subscribes to the web interface events,
 * whose handlers replace the inventory or add server-identified cards. Holocrons identified client
 * side pick a rarity from how complete each rarity already is, then a random card definition of
 * that rarity, and add one unopened copy. The five unique-count fields are shared scratch state:
 * CountUniqueOpenedCardsForEachRarity must fill them before HasAllCardsOfRarity or the completion
 * checks read them. Changes made through AddCardToInventory, and by most debug methods, raise
 * InventoryUpdated with a snapshot of all entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Connection;
using StaticData;
using UnityEngine;
using WebServices;

namespace ForceAwareness
{
    public class CardInventorySingletonBehaviour : SingletonBehaviour<CardInventorySingletonBehaviour>, ICardInventory
    {
        public event EventHandler<CardIdentifiedEventArgs> IdentifiedHolocron;
        public event EventHandler<CardListEventArgs> InventoryUpdated;
        public event EventHandler<CardListEventArgs> CardsOpened;

        /// <summary>
        /// Must be assigned in the inspector, because Awake dereferences it through SubscribeToAuth
        /// without a check.
        /// </summary>
        [SerializeField]
        private InventoryWebInterfaceSingletonBehaviour _web;

        private Dictionary<int, ICard> _inventory = new Dictionary<int, ICard>();
        private CardInventoryStorage _storage = new CardInventoryStorage();
        /// <summary>
        /// Chooses between the web branch and the local storage branch in every read and write;
        /// nothing here sets it to true, and each debug method forces it to false.
        /// </summary>
        private bool _isOnlineInventory = false;

        private InventoryWebInterfaceSingletonBehaviour Web { get { return _web; } }
        private bool IsOnlineInventory { get { return _isOnlineInventory; } }
        private bool IsAuthenticated { get { return SytavanAuth.Instance.IsAuthenticated; } }

        /// <summary>
        /// Scratch counters filled by CountUniqueOpenedCardsForEachRarity; they are only meaningful
        /// right after that call.
        /// </summary>
        private int _numUniqueCommonCards = 0;
        private int _numUniqueUncommonCards = 0;
        private int _numUniqueRareCards = 0;
        private int _numUniqueSuperiorCards = 0;
        private int _numUniqueUltimateCards = 0;

        public override void Awake()
        {
            base.Awake();
            SubscribeToAuth();
        }

        void Start()
        {
            UpdateInventoryAsync();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnsubscribeFromAuth();
        }

        private void SubscribeToAuth()
        {
            // Removing before adding leaves exactly one subscription even if this runs more than
            // once.
            Web.InventoryUpdated -= Web_InventoryUpdated;
            Web.InventoryUpdated += Web_InventoryUpdated;
            Web.IdentifiedHolocrons -= Web_IdentifiedHolocrons;
            Web.IdentifiedHolocrons += Web_IdentifiedHolocrons;
        }

        private void UnsubscribeFromAuth()
        {
            // The web reference may already be gone during teardown, so it is checked before
            // unsubscribing.
            if (_web != null )
            {
                Web.InventoryUpdated -= Web_InventoryUpdated;
                Web.IdentifiedHolocrons -= Web_IdentifiedHolocrons;
            }
        }


        #region ICardInventory Implementation

        // Retrieves a list of every card id owned by the user
        public List<int> GetIdsOwned()
        {
            // Entries with zero copies exist, for example right after GetCardFromInventory creates
            // one, so they are filtered out here.
            List<int> idList = new List<int>();
            
            foreach (ICard card in _inventory.Values)
            {
                if (card.NumOwned > 0)
                    idList.Add(card.Id);
            }

            return idList;
        }

        public List<ICard> GetCardsOwned()
        {
            // Returns a new list of every entry, including entries whose NumOwned is zero.
            return _inventory.Values.ToList();
        }

        // Retrieves a list of holocrons that have not been opened
        public List<ICard> GetUnopenedHolocrons()
        {
            // Stays null when nothing is unopened, so callers get null rather than an empty list.
            List<ICard> unopenedHolocrons = null;

            foreach (ICard card in _inventory.Values)
            {
                if (card.NumOpened < card.NumOwned)
                {
                    if (unopenedHolocrons == null)
                        unopenedHolocrons = new List<ICard>();

                    unopenedHolocrons.Add(card);
                }
            }

            return unopenedHolocrons;
        }

        // Quick way to detect if there are any unopened holocrons in your inventory
        public bool HasUnopenedHolocrons()
        {
            foreach (ICard card in _inventory.Values)
            {
                if (card.NumOpened < card.NumOwned)
                    return true;
            }

            return false;
        }

        // Count the number of holocrons that have not been opened
        public int CountUnopenedHolocrons()
        {
            int count = 0;
            foreach (ICard card in _inventory.Values)
            {
                // Each entry contributes its unopened copies; for example 3 owned and 1 opened
                // adds 2.
                count += card.NumOwned - card.NumOpened;
            }
            return count;
        }
        
        // Count the total number of cards - this includes duplicates
        public int CountCardsOwned()
        {
            int count = 0;
            foreach (ICard card in _inventory.Values)
            {
                count += card.NumOwned;
            }
            return count;
        }
        #endregion

        #region Disk & PlayerPrefs Read/Write

        /// <summary>
        /// Only the local inventory is persisted here; the online branch writes nothing.
        /// </summary>
        public void WriteInventory()
        {
            if ( !IsOnlineInventory )
            {
                _storage.WriteInventory(_inventory);
            }
        }
        #endregion

        #region Server Read/Write

        public void UpdateInventoryAsync()
        {
            // Online, the result arrives later through Web_InventoryUpdated; offline, the
            // dictionary is replaced synchronously, and neither path raises InventoryUpdated here.
            if (IsOnlineInventory)
            {
                Web.UpdateInventoryAsync();
            }
            else
            {
                _inventory = _storage.LoadInventory();
            }
        }

        private void Web_InventoryUpdated(object sender, CardListEventArgs e)
        {
            // Replaces the contents wholesale; if the list repeats an id, the later card
            // overwrites the earlier one.
            _inventory.Clear();
            for ( int i = 0; i < e.Cards.Count; i++)
            {
                _inventory[e.Cards[i].Id] = e.Cards[i];
            }
        }

        public void OpenCardAsync(int cardId)
        {
            // Looked up without creating, so an unknown id gets no increment but is still
            // forwarded or saved below; the cast requires the entry to be a CardData.
            ICard card = GetCardFromInventory(cardId, false);
            if ( card != null)
                ((CardData)card).NumOpened++;

            if (IsOnlineInventory)
            {
                Web.OpenCardAsync(cardId);
            }
            else
            {
                // Offline, every open saves the whole inventory immediately.
                _storage.WriteInventory(_inventory);
            }
        }

        public void OpenCardAsync(ICard card)
        {
            if ( card != null )
                OpenCardAsync(card.Id);
        }

        public void OpenCardAsync(ForceAwarenessCardDefinition cardDef)
        {
            if ( cardDef != null )
                OpenCardAsync(cardDef.Id);
        }

        public void IdentifyHolocronsAsync( Dictionary<Rarity, int> holocronRarities )
        {
            Web.IdentifyHolocronsAsync(holocronRarities);
        }

        public void IdentifyHolocronAsync( Rarity holocronRarity )
        {
            // Wraps a single holocron as a rarity-to-count map with a count of 1.
            Dictionary<Rarity, int> tempRarities = new Dictionary<Rarity, int>();
            tempRarities[holocronRarity] = 1;
            IdentifyHolocronsAsync(tempRarities);
        }

        private void Web_IdentifiedHolocrons(object sender, CardListEventArgs e)
        {
            for (int i = 0; i < e.Cards.Count; i++ )
            {
                // Cards the user has never had are created with zero copies, which raises
                // InventoryUpdated, and then the server's NumOwned is added on top.
                ICard card = GetCardFromInventory(e.Cards[i].CardDef, true);
                ((CardData)card).NumOwned += e.Cards[i].NumOwned;
            }
        }

        /// <summary>
        /// With the default false every entry counts once toward its rarity; with true, entries
        /// never opened are skipped, so only opened cards count.
        /// </summary>
        private void CountUniqueOpenedCardsForEachRarity(bool includeUnopened = false)
        {
            _numUniqueCommonCards = _numUniqueUncommonCards = _numUniqueRareCards = _numUniqueSuperiorCards = _numUniqueUltimateCards = 0;

            foreach( ICard card in _inventory.Values)
            {
                if ( includeUnopened && card.NumOpened == 0) //as in have they at least found the card
                    continue;
                switch( card.Rarity.Rarity )
                {
                    case Rarity.Common:
                        ++_numUniqueCommonCards;
                        break;
                    case Rarity.Uncommon:
                        ++_numUniqueUncommonCards;
                        break;
                    case Rarity.Rare:
                        ++_numUniqueRareCards;
                        break;
                    case Rarity.Superior:
                        ++_numUniqueSuperiorCards;
                        break;
                    case Rarity.Ultimate:
                        ++_numUniqueUltimateCards;
                        break;
                    default:
                        break;
                }
            }
        }

        //In spreadsheet, find all cards of rarity
        //Check to see if inventory has all cards of rarity, if not, get one of those cards

        public void IdentifyHolocronsClientSide( Rarity holocronRarity )
        {
            // The counters must be fresh because both DetermineRarityForCardDraw and
            // HasAllCardsOfRarity read them.
            CountUniqueOpenedCardsForEachRarity();
            Rarity rarityToDraw = DetermineRarityForCardDraw(holocronRarity, holocronRarity);

            // True only when the draw stayed on the requested rarity and that rarity is already
            // complete, which is the fallback reached when no other rarity offers a missing card.
            bool allowsDuplicates = rarityToDraw == holocronRarity && HasAllCardsOfRarity(rarityToDraw);
            ForceAwarenessCardDefinition cardDef = null;

            if (allowsDuplicates)
            {
                cardDef = StaticDataProvider.Instance.GetRandomCardOfACertainRarity(rarityToDraw);
            }
            else
            {
                cardDef = StaticDataProvider.Instance.GetRandomUnownedCardOfACertainRarity(rarityToDraw, _inventory);
            }

            // If no definition is resolved, the inventory is left unchanged and no
            // IdentifiedHolocron event is raised.
            if ( cardDef != null )
            {
                // The received rarity is coloured lime when it matches the request and red when
                // the draw was moved to another rarity.
                Debug.Log(String.Format("<color=lime>Identifying a holocron - Previous unique counts: Common: {0}, Uncommon: {1}, Rare: {2}, Superior: {3}, Ultimate: {4} - duplicates {5} - {6} requested," +
                    "</color><color={8}> {7} received. </color>",
                    _numUniqueCommonCards, _numUniqueUncommonCards, _numUniqueRareCards, _numUniqueSuperiorCards, _numUniqueUltimateCards, allowsDuplicates ? "allowed" : "prevented",
                    holocronRarity, rarityToDraw, holocronRarity == rarityToDraw ? "lime" : "red"));

                // Only NumOwned grows, so the new copy counts as an unopened holocron; the event
                // reports the requested rarity, not the drawn one.
                ICard card = GetCardFromInventory(cardDef, true);
                ((CardData)card).NumOwned += 1;
                if (IdentifiedHolocron != null)
                    IdentifiedHolocron(this, new CardIdentifiedEventArgs(card, holocronRarity));
            }
            else
            {
                Debug.LogError("CardInventorySingletonBehaviour.IdentifyHolocronsClientSide - no cardDef could be resolved, thus no card was added to the inventory.");
            }
        }

        /// <summary>
        /// Stays on the current rarity while it still has missing cards, otherwise climbs through
        /// the next higher rarities to Ultimate, then descends from below the requested rarity, and
        /// falls back to the requested rarity once Common is also complete. Example: requested Rare
        /// with Rare, Superior and Ultimate complete but Uncommon not gives Uncommon. A request for
        /// a complete Ultimate skips the climb and goes straight to the descent.
        /// </summary>
        private Rarity DetermineRarityForCardDraw(Rarity rarityFromForceBand, Rarity currentRarity, bool tryHigher = true)
        {
            if (!HasAllCardsOfRarity(currentRarity))
                return currentRarity;

            if(currentRarity == Rarity.Ultimate)
            {
                return DetermineRarityForCardDraw(rarityFromForceBand, RarityDefinition.GetNextLowerRarity(rarityFromForceBand), false);
            }

            if (tryHigher)
            {
                return DetermineRarityForCardDraw(rarityFromForceBand, RarityDefinition.GetNextHigherRarity(currentRarity), true);
            }
            else
            {
                if(currentRarity == Rarity.Common)
                    return rarityFromForceBand;
                return DetermineRarityForCardDraw(rarityFromForceBand, RarityDefinition.GetNextLowerRarity(currentRarity), false);
            }
        }

        /// <summary>
        /// Compares the scratch counter with the static data total for that rarity; any rarity
        /// outside the five cases reports false.
        /// </summary>
        private bool HasAllCardsOfRarity(Rarity rarityToDraw)
        {
            bool hasAllCards = false;

            switch (rarityToDraw)
            {
                case Rarity.Common:
                    hasAllCards = _numUniqueCommonCards == StaticDataProvider.Instance.NumUniqueCommonCards;
                    break;
                case Rarity.Uncommon:
                    hasAllCards = _numUniqueUncommonCards == StaticDataProvider.Instance.NumUniqueUncommonCards;
                    break;
                case Rarity.Rare:
                    hasAllCards = _numUniqueRareCards == StaticDataProvider.Instance.NumUniqueRareCards;
                    break;
                case Rarity.Superior:
                    hasAllCards = _numUniqueSuperiorCards == StaticDataProvider.Instance.NumUniqueSuperiorCards;
                    break;
                case Rarity.Ultimate:
                    hasAllCards = _numUniqueUltimateCards == StaticDataProvider.Instance.NumUniqueUltimateCards;
                    break;
                default:
                    break;
            }

            return hasAllCards;
        }

        #endregion

        #region Client Side Helpers

        /// <summary>
        /// Returns null for a missing id unless createIfNotOwned is set, in which case an entry
        /// with zero owned and zero opened is added and InventoryUpdated is raised.
        /// </summary>
        private ICard GetCardFromInventory(int id, bool createIfNotOwned)
        {
            ICard card;
            if (!_inventory.TryGetValue(id, out card) && createIfNotOwned)
            {
                card = new CardData(id, 0, 0);
                AddCardToInventory(card);
            }
            return card;
        }

        /// <summary>
        /// Same as the id overload, but a created entry is built from the definition.
        /// </summary>
        private ICard GetCardFromInventory(ForceAwarenessCardDefinition cardDef, bool createIfNotOwned)
        {
            ICard card;
            if (!_inventory.TryGetValue(cardDef.Id, out card) && createIfNotOwned)
            {
                card = new CardData(cardDef, 0, 0);
                AddCardToInventory(card);
            }
            return card;
        }

        private void ClearInventory()
        {
            _inventory.Clear();
            SendInventoryUpdatedEvent();
        }

        /// <summary>
        /// Overwrites any existing entry with the same id and raises InventoryUpdated on every
        /// call.
        /// </summary>
        public void AddCardToInventory( ICard card )
        {
            _inventory[card.Id] = card;
            SendInventoryUpdatedEvent();
        }

        public bool TryGetCard(int id, out ICard card)
        {
            return _inventory.TryGetValue(id, out card);
        }

        /// <summary>
        /// Listeners get a new list built from the values, not the dictionary itself.
        /// </summary>
        private void SendInventoryUpdatedEvent()
        {
            if (InventoryUpdated != null)
                InventoryUpdated(this, new CardListEventArgs(_inventory.Values.ToList()));
        }

        /// <summary>
        /// Once the saved key is deleted, loading returns the storage's default starting inventory
        /// rather than an empty one.
        /// </summary>
        public void DBG_RemoveAllCards()
        {
            _isOnlineInventory = false;
            _storage.ClearInventory();
            _inventory = _storage.LoadInventory();
            SendInventoryUpdatedEvent();
        }

        /// <summary>
        /// Every definition is set to one owned, unopened copy, replacing any existing counts, and
        /// then saved locally.
        /// </summary>
        public void DBG_UnlockAllCards()
        {
            _isOnlineInventory = false;
            Dictionary<int, ForceAwarenessCardDefinition> cardDefs = StaticDataProvider.Instance.ForceAwarenessCardDefinitions;
            foreach (KeyValuePair<int, ForceAwarenessCardDefinition> def in cardDefs)
            {
                _inventory[def.Key] = new CardData(def.Value, 1, 0);
            }
            SendInventoryUpdatedEvent();
            WriteInventory();
        }

        /// <summary>
        /// Creates entries for the first Count minus amountToLeaveLocked definitions in dictionary
        /// enumeration order; for example 50 definitions with 3 left locked creates 47. Existing
        /// entries are not removed, so earlier contents survive unless cleared first.
        /// </summary>
        public void DBG_UnlockAllCardsExceptSpecifiedAmount(int amountToLeaveLocked)
        {
            _isOnlineInventory = false;
            int amountCreated = 0;
            Dictionary<int, ForceAwarenessCardDefinition> cardDefs = StaticDataProvider.Instance.ForceAwarenessCardDefinitions;
            foreach (KeyValuePair<int, ForceAwarenessCardDefinition> def in cardDefs)
            {
                if (amountCreated < (cardDefs.Count - amountToLeaveLocked))
                {
                    _inventory[def.Key] = new CardData(def.Value, 1, 0);
                    amountCreated++;
                } else {
                    break;
                }

            }
            SendInventoryUpdatedEvent();
            WriteInventory();
        }

        /// <summary>
        /// Marks every copy opened and saves, without raising InventoryUpdated.
        /// </summary>
        public void DBG_OpenAllCards()
        {
            _isOnlineInventory = false;

            foreach (ICard card in _inventory.Values)
            {
                ((CardData)card).NumOpened = card.NumOwned;
            }

            WriteInventory();
        }

        public void DBG_AddUnopenedHolocrons(int count)
        {
            _isOnlineInventory = false;

            for( int i = 0; i < count; ++i )
            {
                // The integer range excludes its upper bound, so values 0 to 4 are cast to Rarity.
                Rarity rarity = (Rarity)UnityEngine.Random.Range(0, 5);
                IdentifyHolocronsClientSide( rarity );
            }

            WriteInventory();
        }

        public void DBG_AddUnopenedCardOfId(int id)
        {
            _isOnlineInventory = false;

            // The dictionary indexer throws if the id has no definition.
            ForceAwarenessCardDefinition cardDef = StaticDataProvider.Instance.ForceAwarenessCardDefinitions[id];
            ICard card = GetCardFromInventory( cardDef, true );
            ((CardData)card).NumOwned++;

            WriteInventory();
        }

        /// <summary>
        /// Passing true counts only cards opened at least once, so this is true only when each
        /// rarity's opened count matches the static data total.
        /// </summary>
        public bool DoesUserOwnAndHasOpenedAllHolocrons()
        {
            CountUniqueOpenedCardsForEachRarity(true);

            bool result = _numUniqueCommonCards == StaticDataProvider.Instance.NumUniqueCommonCards &&
                _numUniqueUncommonCards == StaticDataProvider.Instance.NumUniqueUncommonCards &&
                _numUniqueRareCards == StaticDataProvider.Instance.NumUniqueRareCards &&
                _numUniqueSuperiorCards == StaticDataProvider.Instance.NumUniqueSuperiorCards &&
                _numUniqueUltimateCards == StaticDataProvider.Instance.NumUniqueUltimateCards;

            return result;
        }
        #endregion        
    }
}
