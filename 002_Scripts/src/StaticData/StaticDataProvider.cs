/*
 * Loads every static data table from CSV text assets under Resources/StaticData the first time
 * Instance is read, then answers id lookups and grouped queries such as cards by category or
 * rarity, combat training cards by group, and gestures by card. Each table is a dictionary keyed
 * by the definition's Id, filled by one generic loader that skips the two header lines of each
 * file. Load order matters: card rows look up rarity, collection and combat training definitions
 * through Instance while they are parsed, so those tables are loaded before the cards. Per-rarity
 * card counts are computed once loading finishes.
 */
using ForceAwareness;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StaticData
{
    /// <summary>
    /// The StaticDataProvider is a singleton that parses all static data and provides it to the rest of the game.
    /// This class allows easy access to informational, relatively fixed data related to ForceAwarenessCards and their
    /// respective collections, categories, rarities and combat training cards.
    /// </summary>
    public class StaticDataProvider
    {
        #region Constants
        /// <summary>
        /// Resources.Load takes a path relative to a Resources folder without a file extension, so
        /// the names below carry no ".csv".
        /// </summary>
        private const string STATIC_DATA_PATH = "StaticData/";

        private const string CARD_DEFS_FILENAME = "ForceAwarenessCardDefinitions";
        /// <summary>
        /// File holding the combat training group rows.
        /// </summary>
        private const string COMBAT_GROUP_DEFS_FILENAME = "CombatTrainingGroupDefinitions";
        private const string CATEGORY_DEFS_FILENAME = "ForceAwarenessCategoryDefinitions";
        private const string COLLECTION_DEFS_FILENAME = "CollectionDefinitions";
        private const string GESTURE_DEFS_FILENAME = "CombatTrainingGestureDefinitions";
        private const string COMBAT_DEFS_FILENAME = "CombatTrainingCardDefinitions";
        private const string RARITY_DEFS_FILENAME = "RarityDefinitions";
        #endregion Constants

        #region Private Values

        /// <summary>
        /// Filled by Initialize; ForceAwarenessCardDefinitions and
        /// ForceAwarenessCollectionDefinitions hand out these same dictionary objects.
        /// </summary>
        private Dictionary<int, ForceAwarenessCardDefinition> _cardDefs = new Dictionary<int, ForceAwarenessCardDefinition>();
        private Dictionary<int, CombatTrainingGroupDefinition> _combatGroupDefs = new Dictionary<int, CombatTrainingGroupDefinition>();
        private Dictionary<int, CombatTrainingGestureDefinition> _gestureDefs = new Dictionary<int, CombatTrainingGestureDefinition>();
        private Dictionary<int, CombatTrainingCardDefinition> _combatTrainingDefs = new Dictionary<int, CombatTrainingCardDefinition>();
        private Dictionary<int, ForceAwarenessCollectionDefinition> _collectionDefs = new Dictionary<int, ForceAwarenessCollectionDefinition>();
        private Dictionary<int, ForceAwarenessCategoryDefinition> _categoryDefs = new Dictionary<int, ForceAwarenessCategoryDefinition>();
        private Dictionary<int, RarityDefinition> _rarityDefs = new Dictionary<int, RarityDefinition>();

        // Cache for GetCardIDListFromCategoryID
        private Dictionary<int, List<int>> _cardListByCategoryDefinitions;

        #endregion Private Values

        #region Singleton Definition

        private static StaticDataProvider _instance;

        public static StaticDataProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The instance is stored before Initialize runs, so card setters that read
                    // Instance during loading get this object instead of starting a second load.
                    _instance = new StaticDataProvider();
                    _instance.Initialize();
                }
                return _instance;
            }
        }
        #endregion //Singleton Definition

        /// <summary>
        /// Number of card definitions in each rarity tier, set by CountUniqueCardsForEachRarity.
        /// </summary>
        public int NumUniqueCommonCards { get; private set; }
        public int NumUniqueUncommonCards { get; private set; }
        public int NumUniqueRareCards { get; private set; }
        public int NumUniqueSuperiorCards { get; private set; }
        public int NumUniqueUltimateCards { get; private set; }
        #region Initialization

        /// <summary>
        /// Parses Static Data from Resource folder [*.CSV]
        /// </summary>
        public void Initialize()
        {
            // Rarity, collection and combat training tables must be loaded before the card table,
            // because each card row resolves those ids through its setters as it is parsed.
            DeserializeCSV(RARITY_DEFS_FILENAME, _rarityDefs, RarityDefinition.DeserializeCSV);
            DeserializeCSV<ForceAwarenessCategoryDefinition>(CATEGORY_DEFS_FILENAME, _categoryDefs, ForceAwarenessCategoryDefinition.DeserializeCSV);
            DeserializeCSV<ForceAwarenessCollectionDefinition>(COLLECTION_DEFS_FILENAME, _collectionDefs, ForceAwarenessCollectionDefinition.DeserializeCSV);
            DeserializeCSV<CombatTrainingGroupDefinition>(COMBAT_GROUP_DEFS_FILENAME, _combatGroupDefs, CombatTrainingGroupDefinition.DeserializeCSV);
            DeserializeCSV<CombatTrainingGestureDefinition>(GESTURE_DEFS_FILENAME, _gestureDefs, CombatTrainingGestureDefinition.DeserializeCSV);
            DeserializeCSV<CombatTrainingCardDefinition>(COMBAT_DEFS_FILENAME, _combatTrainingDefs, CombatTrainingCardDefinition.DeserializeCSV);
            DeserializeCSV<ForceAwarenessCardDefinition>(CARD_DEFS_FILENAME, _cardDefs, ForceAwarenessCardDefinition.DeserializeCSV);

            // Must run after the card table is filled, since it counts its entries.
            CountUniqueCardsForEachRarity();
        }

        private void CountUniqueCardsForEachRarity()
        {
            // Reset first so a repeated Initialize does not add to the earlier counts.
            NumUniqueUltimateCards = NumUniqueSuperiorCards = NumUniqueRareCards = NumUniqueUncommonCards = NumUniqueCommonCards = 0;
            foreach (ForceAwarenessCardDefinition def in _cardDefs.Values)
            {
                // Counts by the linked RarityDef's tier, which is resolved from the rarity table
                // at parse time.
                switch (def.RarityDef.Rarity)
                {
                    case Rarity.Common:
                        NumUniqueCommonCards++;
                        break;
                    case Rarity.Uncommon:
                        NumUniqueUncommonCards++;
                        break;
                    case Rarity.Rare:
                        NumUniqueRareCards++;
                        break;
                    case Rarity.Superior:
                        NumUniqueSuperiorCards++;
                        break;
                    case Rarity.Ultimate:
                        NumUniqueUltimateCards++;
                        break;
                }
            }
        }

        /// <summary>
        /// Generic loader for one table: each data row is handed to the given parser, and the
        /// result is stored under its Id.
        /// </summary>
        private static void DeserializeCSV<T>(string filename, Dictionary<int, T> dictionary, Func<string, T> DeserializeFunction) where T : class, IGetId
        {
            string fullPath = STATIC_DATA_PATH + filename;
            // With no parser or dictionary, nothing is loaded and only an error is logged.
            if (DeserializeFunction == null || dictionary == null)
            {
                Debug.LogError("Failed to deserialzie CSV because dictionary or DeserializeFunc was null");
                return;
            }

            // Navigate to resources and load TextAsset from .csv file
            TextAsset textAsset = Resources.Load<TextAsset>(fullPath);
            // A missing asset logs an error and leaves that table empty.
            if (textAsset != null)
            {
                // Convert it into the appropriate Static Data, add to Dictionary
                string[] lineData = textAsset.text.Split(new char[] { '\n' });

                // parse line one is comments and line two is column definitions
                for (int i = 2; i < lineData.Length; i++) // Start at [2] to skip Comments[0] and ColumnDefs[1]
                {
                    // A trailing newline in the file produces a final empty row; card rows then
                    // fail and are logged, while parsers that catch their own errors return an
                    // object with Id 0.
                    T data = DeserializeFunction(lineData[i]); // Potentially throws exception if string is malformed
                    if (data != null)
                    {
                        // Rows with a repeated Id overwrite earlier ones, so the last row wins.
                        dictionary[data.Id] = data;
                    }
                    else
                    {
                        Debug.LogError("Failed to deserialize CSV object at path " + fullPath + " with line " + lineData[i]);
                    }
                }
            }
            else
            {
                Debug.LogError("Failed to load CSV at path " + fullPath);
            }
        }

        #endregion Initialization

        #region GetValues

        /// <summary>
        /// All ForceAwareness card definitions keyed by id
        /// </summary>
        public Dictionary<int, ForceAwarenessCardDefinition> ForceAwarenessCardDefinitions
        {
            // Returns the live table, not a copy, so changes made by a caller affect the provider.
            get
            {
                return _cardDefs;
            }
        }

        public Dictionary<int, ForceAwarenessCollectionDefinition> ForceAwarenessCollectionDefinitions
        {
            get
            {
                return _collectionDefs;
            }
        }

        /// <summary>
        /// Number Of ForceAwareness Categories
        /// </summary>
        public int NumCategoryDefinitions { get { return _categoryDefs.Count; } }
        #endregion

        #region ID Based Access

        /// <summary>
        /// Unlike the other id getters, a miss here also logs a warning; all of them return null
        /// for an unknown id.
        /// </summary>
        public ForceAwarenessCardDefinition GetForceAwarenessCardDefinition(int id)
        {
            ForceAwarenessCardDefinition def = null;
            if (_cardDefs.ContainsKey(id))
            {
                def = _cardDefs[id];
            }
            else
            {
                Debug.LogWarning(String.Format("Attempted to get a force awareness card for ID: {0} which doesn't exist.", id));
            }
            return def;
        }

        public CombatTrainingCardDefinition GetCombatTrainingCardDefinition(int caId)
        {
            CombatTrainingCardDefinition def;
            _combatTrainingDefs.TryGetValue(caId, out def);
            return def;
        }


        public CombatTrainingGestureDefinition GetCombatTrainingGestureDefinition(int gestureId)
        {
            CombatTrainingGestureDefinition def;
            _gestureDefs.TryGetValue(gestureId, out def);
            return def;
        }

        public CombatTrainingGroupDefinition GetCombatTrainingGroupDefinitions(int groupId)
        {
            CombatTrainingGroupDefinition def;
            _combatGroupDefs.TryGetValue(groupId, out def);
            return def;
        }

        public ForceAwarenessCollectionDefinition GetForceAwarenessCollectionDefinition(int id)
        {
            ForceAwarenessCollectionDefinition def;
            _collectionDefs.TryGetValue(id, out def);
            return def;
        }

        public ForceAwarenessCategoryDefinition GetForceAwarenessCategoryDefinition(int id)
        {
            ForceAwarenessCategoryDefinition def = null;
            if (_categoryDefs.ContainsKey(id))
            {
                def = _categoryDefs[id];
            }
            return def;
        }

        public RarityDefinition GetRarityDefinition(int id)
        {
            RarityDefinition rarityDef = null;
            if (_rarityDefs.ContainsKey(id))
            {
                rarityDef = _rarityDefs[id];
            }
            return rarityDef;
        }
        #endregion Getting Values

        #region Multiple Object Access Convenience

        public List<int> GetCatergoryIDList()
        {
            // Order follows dictionary enumeration, not Order or id.
            return _categoryDefs.Keys.ToList();
        }

        public static string[] SplitCSV(string csv)
        {
            // Trailing CR and LF are removed so CRLF files parse, then the row is split on every
            // comma with no quote handling: "1,2,icon\r" becomes ["1","2","icon"].
            csv = csv.TrimEnd(new char[] { '\n', '\r' });
            return csv.Split(new char[] { ',' }); // assuming CSV separated by comma
        }

        public List<int> GetCategoryOrderedIDList()
        {
            List<int> catList = GetCatergoryIDList();
            int[] catIDsOrdered = new int[catList.Count];

            for (int catIndex = 0; catIndex < catList.Count; catIndex++)
            {
                // Puts each category at the index given by its Order and stores its id minus one.
                // Categories 1 and 2 with Orders 0 and 1 give [0, 1]. Orders must be distinct
                // values from 0 to count minus 1: a larger Order throws, and a repeated one
                // overwrites a slot and leaves another at 0.
                catIDsOrdered[GetDisplayOrderByCategoryID(catList[catIndex])] = catList[catIndex] - 1;
            }
            return catIDsOrdered.ToList();
        }

        public int GetDisplayOrderByCategoryID(int categoryID)
        {
            // Indexes directly, so an unknown id throws KeyNotFoundException.
            int order = _categoryDefs[categoryID].Order;
            return order;
        }

        public List<int> GetCardIDListFromCategoryID(int categoryID)
        {
            // The grouping of card ids by CategoryId is built on the first call and never rebuilt,
            // so later changes to the card table are not seen.
            if (_cardListByCategoryDefinitions == null)
            {
                List<int> cardIDList = new List<int>(_cardDefs.Keys.ToList());
                _cardListByCategoryDefinitions = new Dictionary<int, List<int>>();
                for (int cardIndex = 0; cardIndex < cardIDList.Count; cardIndex++)
                {
                    int cardCategoryId = _cardDefs[cardIDList[cardIndex]].CategoryId;
                    if (_cardListByCategoryDefinitions.ContainsKey(cardCategoryId))
                    {
                        _cardListByCategoryDefinitions[cardCategoryId].Add(cardIDList[cardIndex]);
                    }
                    else
                    {
                        List<int> newCardList = new List<int>();
                        newCardList.Add(cardIDList[cardIndex]);
                        _cardListByCategoryDefinitions.Add(cardCategoryId, newCardList);
                    }
                }
            }
            List<int> cardIDListByCategory = null;
            // A category with no cards returns null, not an empty list; otherwise the cached list
            // itself is returned.
            _cardListByCategoryDefinitions.TryGetValue(categoryID, out cardIDListByCategory);
            return cardIDListByCategory;
        }

        /// <summary>
        /// Given a groupId - fetch all CombatTrainingCardDefinitions belonging that group
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public List<CombatTrainingCardDefinition> GetCombatTrainingCardsInGroup(int groupId)
        {
            var combatDefs = new List<CombatTrainingCardDefinition>();

            // A linear scan over all combat training cards on every call.
            foreach (CombatTrainingCardDefinition def in _combatTrainingDefs.Values)
            {
                if (def.GroupId == groupId)
                {
                    combatDefs.Add(def);
                }
            }
            return combatDefs;
        }

        public List<ForceAwarenessCardDefinition> GetCardsByRarity(Rarity rarity)
        {
            List<ForceAwarenessCardDefinition> definiteRarityCards = new List<ForceAwarenessCardDefinition>();
            foreach (ForceAwarenessCardDefinition def in _cardDefs.Values)
            {
                // Matches on RarityEnum, which is derived from RarityId.
                if (def.RarityEnum == rarity)
                {
                    definiteRarityCards.Add(def);
                }
            }
            return definiteRarityCards;
        }

        public ForceAwarenessCardDefinition GetRandomCardOfACertainRarity(Rarity rarity)
        {
            // GetCardsByRarity builds a new list each call. The integer Random.Range excludes its
            // upper bound, so the index falls in 0 to Count minus 1; with no cards the range is
            // (0, 0), which gives 0, and the check below returns null.
            List<ForceAwarenessCardDefinition> cardsOfRarity = GetCardsByRarity(rarity);

            // Grab a random index and return the card at that index
            int randomIdx = (int)Mathf.Round(UnityEngine.Random.Range(0, cardsOfRarity.Count));
            // Null when no card of this rarity is defined.
            return cardsOfRarity.Count > 0 ? cardsOfRarity[randomIdx] : null;
        }

        public ForceAwarenessCardDefinition GetRandomUnownedCardOfACertainRarity(Rarity rarity, Dictionary<int, ICard> inventory)
        {
            ForceAwarenessCardDefinition def = null;
            List<ForceAwarenessCardDefinition> cardsOfRarity = GetCardsByRarity(rarity);

            // Walks backwards so RemoveAt does not shift entries that have not been checked yet;
            // the inventory is matched by card Id.
            for (int i = cardsOfRarity.Count - 1; i >= 0; --i)
            {
                if (inventory.ContainsKey(cardsOfRarity[i].Id))
                {
                    cardsOfRarity.RemoveAt(i);
                }
            }
            // Null when every card of this rarity is already owned or none exist.
            if (cardsOfRarity.Count > 0)
            {
                // Grab a random index and return the card at that index
                int randomIdx = UnityEngine.Random.Range(0, cardsOfRarity.Count);
                def = cardsOfRarity[randomIdx];
            }
            return def;
        }

        public List<CombatTrainingGestureDefinition> GetGestureDefinitionsForCombatTrainingCardID(int combatTrainingCardID)
        {
            // A linear scan collecting every gesture whose CardId matches; an unknown id gives an
            // empty list.
            List<CombatTrainingGestureDefinition> gestureDefs = new List<CombatTrainingGestureDefinition>();
            foreach (CombatTrainingGestureDefinition def in _gestureDefs.Values)
            {
                if (def.CardId == combatTrainingCardID)
                {
                    gestureDefs.Add(def);
                }
            }
            return gestureDefs;
        }
        #endregion
    }
}
