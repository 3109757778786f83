/*
 * Persists the card inventory as one JSON string under a single preferences key, and turns it back
 * into ICard entries keyed by card id. When the key is missing, loading builds a default inventory
 * instead. Writing an empty inventory deletes the key, so the next load also produces the default.
 */
using System;
using System.Collections.Generic;
using Settings;
using SimpleJSON;
using StaticData;
using UnityEngine;

namespace ForceAwareness
{
    public class CardInventoryStorage
    {
        /// <summary>
        /// Single preferences key holding the whole serialized inventory.
        /// </summary>
        const string INVENTORY_PREFS_KEY = "SWC";
        const int BLASTER_CARD_ID = 29;
        private PlayerPrefsAdapter _playerPrefsAdapter;
        /// <summary>
        /// Card ids given on a fresh install; a repeated id would add another owned copy instead of
        /// another entry.
        /// </summary>
        readonly int[] DEFAULT_INVENTORY = new int[1] { BLASTER_CARD_ID };
        
        public CardInventoryStorage()
        {
        }

        /// <summary>
        /// Created lazily on first access.
        /// </summary>
        private PlayerPrefsAdapter Prefs
        {
            get
            {
                if (_playerPrefsAdapter == null)
                {
                    _playerPrefsAdapter = new PlayerPrefsAdapter();
                }
                return _playerPrefsAdapter;
            }
        } 

        public Dictionary<int, ICard> LoadInventory()
        {
            if ( Prefs.HasKey(INVENTORY_PREFS_KEY) )
            {
                string json = Prefs.GetString(INVENTORY_PREFS_KEY, string.Empty);
                return ConvertJsonToICards(json);
            }
            else
            {
                Dictionary<int, ICard> inventory = new Dictionary<int, ICard>();

                for ( int i = 0; i < DEFAULT_INVENTORY.Length; i++ )
                {
                    ICard card;
                    if (inventory.TryGetValue(DEFAULT_INVENTORY[i], out card))
                    {
                        ((CardData)card).NumOwned++;
                    }
                    else
                    {
                        // Default cards start with one copy owned and that copy already opened.
                        card = new CardData(StaticDataProvider.Instance.GetForceAwarenessCardDefinition(DEFAULT_INVENTORY[i]), 1, 1);
                        inventory[card.Id] = card;
                    }
                }

                return inventory;
            }
        }

        public void WriteInventory(Dictionary<int, ICard> inventory)
        {
            string cardsJson = ConvertICardsToJson(inventory);
            if (!String.IsNullOrEmpty(cardsJson))
            {
                Prefs.SetString(INVENTORY_PREFS_KEY, cardsJson);
            }
            else
            {
                // An empty inventory removes the key, which makes the next LoadInventory return
                // the default cards.
                Prefs.DeleteKey(INVENTORY_PREFS_KEY);
            }
        }

        public void ClearInventory()
        {
            // Goes straight to PlayerPrefs instead of the adapter used by load and write.
            PlayerPrefs.DeleteKey(INVENTORY_PREFS_KEY);
        }

        /// <summary>
        /// Empty or null input yields an empty dictionary; entries that fail to deserialize are
        /// skipped, and for a repeated id the first one is kept and the error logged.
        /// </summary>
        public static Dictionary<int, ICard> ConvertJsonToICards(string json)
        {
            Dictionary<int, ICard> cards = new Dictionary<int, ICard>();

            if ( !String.IsNullOrEmpty(json) )
            {
                JSONNode jsonArray = JSONNode.Parse(json);
                // Children of the top-level node are read by position, whichever keys they are
                // stored under.
                for ( int i = 0; i < jsonArray.Count; ++i )
                {
                    CardData card = CardData.DeserializeJSONNode(jsonArray[i]);
                    if (card != null)
                    {
                        if ( !cards.ContainsKey(card.Id) )
                        {
                            cards[card.Id] = card;
                        }
                        else
                        {
                            Debug.LogError("Deserialized card " + card.Id + " from JSON multiple times");
                        }
                    }
                }
            }

            return cards;
        }

        /// <summary>
        /// Produces an object keyed by card id string with each card's own JSON as the value; a
        /// null or empty inventory yields an empty string.
        /// </summary>
        public static string ConvertICardsToJson(Dictionary<int, ICard> cards)
        {
            string jsonString = String.Empty;
            if (cards != null && cards.Count > 0)
            {
                JSONClass jsonArray = new JSONClass();

                foreach (ICard card in cards.Values)
                {
                    jsonArray[card.Id.ToString()] = card.ToJSON();
                }
                jsonString = jsonArray.ToString();
            }
            return jsonString;
        }
    }

}
