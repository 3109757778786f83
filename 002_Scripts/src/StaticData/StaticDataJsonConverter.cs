/*
 * Converts between the provider's static data and SimpleJSON documents: card definitions as an
 * array under "Holocrons", holocron requests that list a rarity and the allowed collections, and
 * web card lists of HolocronID entries under "Cards". A single lazily created instance serves all
 * callers. It fetches the provider only on first use, so creating the converter does not trigger
 * the static data load.
 */
using System;
using System.Collections.Generic;
using ForceAwareness;
using SimpleJSON;
using UnityEngine;

namespace StaticData
{
    public class StaticDataJsonConverter
    {
        #region Constants
        /// <summary>
        /// The same wrapper key is used for the card definition array and for the holocron rarity
        /// request array.
        /// </summary>
        const string WRAPPER_KEY = "Holocrons";
        const string RARITY_KEY = "Rarity";
        const string COLLECTIONS_KEY = "Collections";
        const string CARDS_KEY = "Cards";
        const string HOLOCRON_ID_KEY = "HolocronID";
        #endregion Contants

        #region Static Instance

        private static StaticDataJsonConverter _instance;

        public static StaticDataJsonConverter Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StaticDataJsonConverter();
                }
                return _instance;
            }
        }

        #endregion Instance

        #region Private Values
        private StaticDataProvider _staticData;

        private StaticDataProvider StaticData
        {
            get
            {
                if (_staticData == null)
                {
                    _staticData = StaticDataProvider.Instance;
                }
                return _staticData;
            }
        }
        #endregion

        #region Private Values
        /// <summary>
        /// Built once from the provider's collection ids as strings, such as ["1","2"], and then
        /// cached, so later changes to the collection table are not reflected.
        /// </summary>
        private JSONArray _allowedCollections;
        private JSONArray AllowedCollections
        {
            get
            {
                if (_allowedCollections == null)
                {
                    var allCollectionDefs = StaticData.ForceAwarenessCollectionDefinitions;
                    _allowedCollections = new JSONArray();

                    int i = 0;
                    foreach (var kvp in allCollectionDefs)
                    {
                        // Order follows the dictionary's enumeration order, not sorted ids.
                        _allowedCollections[i++] = kvp.Key.ToString();
                    }
                }
                return _allowedCollections;
            }
        }
        #endregion Private Values

        #region One-Off
        /// <summary>
        /// Simple test that runs each entry of a JSON string through ForceAwarenessCardDefinition deserialization
        /// </summary>
        /// <returns>always true</returns>
        public bool ValidateJson(string jsonString)
        {
            // Each entry's result is discarded; failures show up only through DeserializeJSON's
            // error log, and the method returns true regardless.
            JSONNode json = JSONNode.Parse(jsonString);
            var arrayNode = json[WRAPPER_KEY];
            for (int i = 0; i < arrayNode.Count; ++i)
            {
                JSONNode node = arrayNode[i];
                var data = ForceAwarenessCardDefinition.DeserializeJSON(node);
            }
            return true;
        }
        #endregion One-Off

        #region ForceAwareness Specific
        /// <summary>
        ///  Serialized ForceAwarenessCardDefinitions as a JSON node
        /// </summary>
        public JSONNode ForceAwarenessCardDefsToJson()
        {
            // Produces {"Holocrons":[card, ...]} using each card's ToJson, in dictionary
            // enumeration order.
            JSONClass classNode = new JSONClass();
            JSONArray arrayNode = new JSONArray();
            classNode[WRAPPER_KEY] = arrayNode;

            int i = 0;
            var cardDefs = this.StaticData.ForceAwarenessCardDefinitions;
            foreach (var kvp in cardDefs)
            {
                arrayNode[i++] = kvp.Value.ToJson();
            }
            return classNode;
        }

        /// <summary>
        /// Deserializes a JSON node as a dictionary of ForceAwarenessCardDefinitions keyed by its id
        /// </summary>
        public Dictionary<int, ForceAwarenessCardDefinition> JsonToForceAwarenessCardDefs(JSONNode json)
        {
            Dictionary<int, ForceAwarenessCardDefinition> map = new Dictionary<int, ForceAwarenessCardDefinition>();
            bool success = true;
            // If the wrapper is missing or is not an array, the map stays empty and one failure
            // error is logged.
            var jsonArray = json[WRAPPER_KEY] as JSONArray;
            if (jsonArray != null)
            {
                for (int i = 0; i < jsonArray.Count; ++i)
                {
                    ForceAwarenessCardDefinition def = ForceAwarenessCardDefinition.DeserializeJSON(jsonArray[i]);
                    if (def != null)
                    {
                        // On duplicate ids the first entry is kept and later ones only cause an
                        // error log.
                        if (!map.ContainsKey(def.Id))
                        {
                            map[def.Id] = def;
                        }
                        else
                        {
                            Debug.LogError("Found duplicate ids " + def.Id + " when deserializing from json");
                            success = false;
                        }
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            else
            {
                success = false;
            }

            // Reported once, after every entry has been tried; the map is still returned with all
            // the entries that parsed.
            if (!success)
            {
                Debug.LogError("Failed to deserialzie static ForceAwareness card defs from json:\n" + (string)json);
            }
            return map;
        }

        /// <summary>
        /// Expands counts into one entry per holocron: {Common: 2, Rare: 1} yields three entries,
        /// two with Rarity "1" and one with "3", each listing all allowed collections. A count of
        /// zero or less adds nothing.
        /// </summary>
        public SimpleJSON.JSONNode HolocronRaritiesToJson(Dictionary<Rarity, int> holocrons)
        {
            JSONClass classNode = new JSONClass();
            JSONArray arrayNode = new JSONArray();
            classNode[WRAPPER_KEY] = arrayNode;

            int i = 0;
            foreach (var kvp in holocrons)
            {
                string rarityString = RarityDefinition.RarityToId(kvp.Key).ToString();
                for (int r = 0; r < kvp.Value; ++r)
                {
                    var node = new JSONClass();
                    node[RARITY_KEY] = rarityString;
                    node[COLLECTIONS_KEY] = this.AllowedCollections;
                    arrayNode[i++] = node;
                }
            }
            // Logs the whole generated document on every call.
            Debug.Log("Generated Rarities:\n" + classNode.ToString());
            return classNode;
        }

        /// <summary>
        /// Resposible for taking a JSON response and translating it into a list of cards aviable to add to a user.
        /// When pullings packs from the web - the JSON **ONLY** includes ids, so really we need the ids to be reconciled with static data.
        /// At the very least we need to double check to see if the ids we received are actually valid.
        /// </summary>
        /// <param name="jsonString">A JSON String describing a list of cards [ex. {"Cards":[{"HolocronID":"19"},{"HolocronID":"3"},{"HolocronID":"12"},{"HolocronID":"7"},{"HolocronID":"8"}]}]</param>
        /// <returns></returns>
        public List<ICard> WebJsonToInventoryCards(string jsonString)
        {
            // A missing or non-array "Cards" value gives an empty list with an error; entries that
            // deserialize to null are skipped without a log here.
            var cards = new List<ICard>();
            JSONNode json = JSON.Parse(jsonString);
            var arrayNode = json[CARDS_KEY] as JSONArray;
            if (arrayNode != null)
            {
                for (int i = 0; i < arrayNode.Count; ++i)
                {
                    CardData card = CardData.DeserializeJSONNode(arrayNode[i]);
                    if (card != null) { cards.Add(card); }
                }
            }
            else
            {
                Debug.LogError("Failed to deserialize cards from json:\n" + jsonString);
            }
            return cards;
        }

        /// <summary>
        /// Very basic non-static data convenience for converting a list of card-ids
        /// into - the dictionary format - that JSON is expecting
        /// </summary>
        public JSONNode CardsIdsToJson(List<int> cardIds)
        {
            // For [19, 3] this gives {"Cards":[{"HolocronID":"19"},{"HolocronID":"3"}]}, the same
            // shape WebJsonToInventoryCards reads.
            JSONClass classNode = new JSONClass();
            JSONArray arrayNode = new JSONArray();
            classNode[CARDS_KEY] = arrayNode;
            for (int i = 0; i < cardIds.Count; i++)
            {
                JSONClass node = new JSONClass();
                node[HOLOCRON_ID_KEY] = cardIds[i].ToString();
                arrayNode[i] = node;
            }
            return classNode;
        }
        #endregion ForceAwareness Specific
    }
}
