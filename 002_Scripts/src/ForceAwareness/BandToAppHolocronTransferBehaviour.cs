/*
 * Supplies cards to the app from three sources in priority order: queued tutorial cards, unopened
 * holocrons already in the inventory, and per-rarity holocron counts reported by the band. Counts
 * come through HolocronCountReceived after CheckForHoloCounts, which runs once the band is
 * initialized and again after each decrement. When a band holocron is identified, the inventory's
 * IdentifiedHolocron event decrements the band count and FoundCard publishes the card. OpenCard
 * then removes a tutorial card or opens the card in the inventory.
 */
using UnityEngine;
using Connection;
using System.Collections.Generic;
using WebServices;
using Connection.Behaviours;
using System;

namespace ForceAwareness
{
    public class BandToAppHolocronTransferBehaviour : MonoBehaviour, IGetCards
    {
        private IForceAwarenessAdapter _forceAwarenessAdapter;
        private CardInventorySingletonBehaviour _inventory;
        private Dictionary<StaticData.Rarity, int> _foundHolocrons = null;
        private List<StaticData.ForceAwarenessCardDefinition> _tutorialCardQueue = new List<StaticData.ForceAwarenessCardDefinition>();

        public event EventHandler<FoundCardEventArgs> FoundCard;
        public event EventHandler<GetCardFailureEventArgs> FailedToGetCard;

        /// <summary>
        /// Fetched lazily from the singleton on first use and then cached. OnDestroy checks the
        /// backing field so that teardown does not trigger a lookup.
        /// </summary>
        private IForceAwarenessAdapter ForceAwarenessAdapter
        {
            get
            {
                if (_forceAwarenessAdapter == null)
                {
                    _forceAwarenessAdapter = SingletonBehaviour<ForceBandForceAwarenessAdapterBehaviour>.Instance;
                }

                return _forceAwarenessAdapter;
            }
        }

        /// <summary>
        /// Cached lazily in the same way as the adapter.
        /// </summary>
        private CardInventorySingletonBehaviour Inventory
        {
            get
            {
                if (_inventory == null)
                {
                    _inventory = SingletonBehaviour<CardInventorySingletonBehaviour>.Instance;
                }

                return _inventory;
            }
        }

        /// <summary>
        /// Adds the inventory's unopened holocrons to every per-rarity count last reported by the
        /// band; before the first report only the inventory counts. Example: 2 in the inventory
        /// plus band counts of Common 1 and Rare 3 gives 6.
        /// </summary>
        public int UnopenedHolocronCount
        {
            get
            {
                int total = Inventory.CountUnopenedHolocrons();
                if (_foundHolocrons != null)
                {
                    foreach (var rarityPair in _foundHolocrons)
                    {
                        total += rarityPair.Value;
                    }
                }

                return total;
            }
        }

        /// <summary>
        /// Checks rarities from Common up to Ultimate and returns the first with a positive band
        /// count. If none qualifies, or no counts have arrived, it returns false and sets Common
        /// only to fill the out parameter.
        /// </summary>
        private bool TryGetLowestRarity (out StaticData.Rarity lowestRarity)
        {
            if (_foundHolocrons != null)
            {
                if (HasRarity(StaticData.Rarity.Common))
                {
                    lowestRarity = StaticData.Rarity.Common;
                    return true;
                }
                else if (HasRarity(StaticData.Rarity.Uncommon))
                {
                    lowestRarity = StaticData.Rarity.Uncommon;
                    return true;
                }
                else if (HasRarity(StaticData.Rarity.Rare))
                {
                    lowestRarity = StaticData.Rarity.Rare;
                    return true;
                }
                else if (HasRarity(StaticData.Rarity.Superior))
                {
                    lowestRarity = StaticData.Rarity.Superior;
                    return true;
                }
                else if (HasRarity(StaticData.Rarity.Ultimate))
                {
                    lowestRarity = StaticData.Rarity.Ultimate;
                    return true;
                }
            }


            lowestRarity = StaticData.Rarity.Common;
            return false;
        }

        /// <summary>
        /// A rarity missing from the dictionary counts as zero, so only positive counts report as
        /// present.
        /// </summary>
        private bool HasRarity (StaticData.Rarity rarity)
        {
            int count = 0;
            if (_foundHolocrons != null && _foundHolocrons.TryGetValue(rarity, out count))
            {
                return count > 0;
            }

            return false;
        }

        void Awake ()
        {
            if (ForceAwarenessAdapter != null)
            {
                Debug.Log("BandToAppHolocronTransferBehaviour + Registering for Holocron count received"); 
                ForceAwarenessAdapter.HolocronCountReceived += ForceAwarenessAdapter_HolocronCountReceived;
                ForceAwarenessAdapter.HolocronCountDecremented += ForceAwarenessAdapter_HolocronCountDecremented;
            }
            else
            {
                Debug.LogError("You need to add the ForceAwarenessAdapterBehaviour to the scene!");
            }
        }

        void Start()
        {
            // If the band is already initialized, counts are requested now. Otherwise the
            // Initialized handler requests them once and then unsubscribes.
            if (ForceAwarenessAdapter.IsInitialized)
            {
                Debug.Log("BandToAppHolocronTransferBehaviour + Force band is already initialized, checking for holo counts ");
                ForceAwarenessAdapter.CheckForHoloCounts();
            }
            else
            {
                Debug.Log("BandToAppHolocronTransferBehaviour + Force band not initialized, registering for initialized event"); 
                ForceAwarenessAdapter.Initialized += ForceAwarenessAdapter_Initialized;
            }

            Inventory.IdentifiedHolocron += Inventory_IdentifiedHolocron;
        }

        void OnDestroy ()
        {
            // This checks the backing fields rather than the lazy properties, so teardown never
            // fetches a singleton. In C#, removing an Initialized handler that was never added
            // does nothing.
            if(_forceAwarenessAdapter != null)
            {
                ForceAwarenessAdapter.Initialized -= ForceAwarenessAdapter_Initialized;
                ForceAwarenessAdapter.HolocronCountReceived -= ForceAwarenessAdapter_HolocronCountReceived;
                ForceAwarenessAdapter.HolocronCountDecremented -= ForceAwarenessAdapter_HolocronCountDecremented;
            }

            if(_inventory != null)
            {
                Inventory.IdentifiedHolocron -= Inventory_IdentifiedHolocron;
            }
        }

        void ForceAwarenessAdapter_Initialized(object sender, System.EventArgs e)
        {
            Debug.Log("BandToAppHolocronTransferBehaviour + Received force band initialized event. Checking for holocrons");
            // Unsubscribing first keeps a later Initialized event from requesting the counts
            // again.
            ForceAwarenessAdapter.Initialized -= ForceAwarenessAdapter_Initialized;
            ForceAwarenessAdapter.CheckForHoloCounts();
        }

        void ForceAwarenessAdapter_HolocronCountDecremented(object sender, System.EventArgs e)
        {
            // Requesting again after each decrement refreshes the cached counts, so the next
            // RequestCard sees the new totals.
            ForceAwarenessAdapter.CheckForHoloCounts();
        }

        void ForceAwarenessAdapter_HolocronCountReceived(object sender, HolocronCountReceivedEventArgs e)
        {
            // Replaces the whole dictionary, so rarities missing from the new report count as
            // zero.
            _foundHolocrons = e.RarityCounts;
        }

        public void EnqueuePriorityCard(int cardID)
        {
            // The card goes to the end of the queue; RequestCard always serves the head first.
            _tutorialCardQueue.Add(StaticData.StaticDataProvider.Instance.GetForceAwarenessCardDefinition(cardID) );
        }

        /// <summary>
        /// The tutorial head is served without being removed, so repeated requests return the same
        /// card until OpenCard removes it. The card for a band holocron is published from
        /// Inventory_IdentifiedHolocron rather than directly here.
        /// </summary>
        public void RequestCard()
        {            
            if (_tutorialCardQueue.Count > 0)
            {
                SendFoundCard(_tutorialCardQueue[0]);
            }
            else
            {
                List<ICard> unopenedHolocrons = Inventory.GetUnopenedHolocrons();
                if (unopenedHolocrons != null && unopenedHolocrons.Count > 0)
                {
                    ICard card = unopenedHolocrons[0];
                    SendFoundCard(card.CardDef);
                }
                else
                {
                    StaticData.Rarity lowestRarity;
                    if (TryGetLowestRarity(out lowestRarity))
                    {
                        Inventory.IdentifyHolocronsClientSide(lowestRarity);
                    }
                    else if (FailedToGetCard != null)
                    {
                        Debug.Log("Failed to get card");
                        if (FailedToGetCard != null)
                        {
                            FailedToGetCard(this, new GetCardFailureEventArgs(GetCardFailureEventArgs.FailureReason.NoCardsLeft));
                        }
                    }
                }
            }
        }

        void Inventory_IdentifiedHolocron(object sender, CardIdentifiedEventArgs e)
        {
            try
            {
                Debug.Log("<color=green> BandToAppHolocronTransferBehaviourthe rarity of the card to decrement is "+e._rarityToDecrement+ "</color>");
                // Any exception from the band decrement is caught and logged, and the card is
                // still published below.
                ForceAwarenessAdapter.DecrementHolocronCount(e._rarityToDecrement);
            }
            catch
            {
                Debug.Log("<color=red> BandToAppHolocronTransferBehaviour unable to decrement card of rarity + "+e._rarityToDecrement+ "</color>");    
            }
            Debug.Log("Found new card named " + e._identifiedCard.CardDef.Name);
            SendFoundCard(e._identifiedCard.CardDef);
        }

        public void SendFoundCard (StaticData.ForceAwarenessCardDefinition cardFound)
        {
            // A null card or a missing listener drops the event without logging.
            if (FoundCard != null && cardFound != null)
            {
                Debug.Log(string.Format("Identified holocron: {0} ({1})", cardFound.Name, cardFound.Id));
                FoundCard(this, new FoundCardEventArgs(cardFound));
            }
        }

        public void OpenCard(StaticData.ForceAwarenessCardDefinition card)
        {
            // While tutorial cards are queued, an opened card is never passed to the inventory. A
            // card that does not match the queue head is only logged, and the queue stays as it
            // is.
            if (_tutorialCardQueue.Count > 0)
            {
                if (_tutorialCardQueue[0].Id == card.Id)
                {
                    _tutorialCardQueue.RemoveAt(0);
                }
                else
                {
                    Debug.LogError("Opened a card with a tutorial list present and did not find the card in the list!");
                }
            }
            else
            {
                Inventory.OpenCardAsync(card);
            }
        }
    }
}
