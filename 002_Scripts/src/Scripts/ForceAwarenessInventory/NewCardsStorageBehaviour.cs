/*
 * Keeps a map from card ID to a bool flag in PlayerPrefs under a single key. The map is stored as
 * one comma-separated string of alternating IDs and flags. In Awake, if fewer entries are stored
 * than card definitions exist, the stored map is replaced by one that lists every card ID as true.
 * GetNewCardsDefIDListFromPlayerPrefs and SaveNewCardsDefIDsListToPlayerPrefs convert between that
 * string and a Dictionary<int, bool>.
 */
using UnityEngine;
using Settings;
using StaticData;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Scripts.ForceAwarenessInventory
{
    /// <summary>
    /// Puts new cards definitions in playerpref.
    /// That way when someone clicks on a card and the NEW card glow appears the look back will be the same
    /// during that session and clearing from the look back dictionary/list when someone closes the game will
    /// not delete the entire persistent(playerprefs) dictionary.
    /// </summary>
    public class NewCardsStorageBehaviour : MonoBehaviour
    {
        private PlayerPrefsAdapter _playerPrefsAdapter;

        private StaticDataProvider _dataProvider;

        /// <summary>
        /// The whole map lives under this one key, so every save replaces the entire string.
        /// </summary>
        private static readonly string _playerPrefsKey = "NewCardsList";

        private List<int> _cardDefinitions = new List<int>();

        private PlayerPrefsAdapter PlayerPrefsAdapter
        {
            get
            {
                if(_playerPrefsAdapter == null)
                {
                    _playerPrefsAdapter = new PlayerPrefsAdapter();
                }
                return _playerPrefsAdapter;
            }
        }

        private StaticDataProvider DataProvider
        {
            get
            {
                if (_dataProvider == null)
                {
                    _dataProvider = StaticDataProvider.Instance;
                }
                return _dataProvider;
            }
        }

        private void Awake()
        {
            Dictionary<int, ForceAwarenessCardDefinition> cardDefinitions = this.DataProvider.ForceAwarenessCardDefinitions;
            // Only the definition IDs are kept; the definitions themselves are not needed here.
            _cardDefinitions = cardDefinitions.Keys.ToList();

            Dictionary<int, bool> idList = GetNewCardsDefIDListFromPlayerPrefs();

            // Only the counts are compared: a stored map with at least as many entries is kept as
            // it is, even if its IDs differ from the current definitions.
            if (idList.Count < _cardDefinitions.Count)
            {
                // The rebuilt map marks every card true, so any false flags already stored are
                // overwritten by the save below.
                Dictionary<int, bool> cardDefIds = new Dictionary<int, bool>();
                for (int i = 0; i < _cardDefinitions.Count; i++)
                {
                    if (!cardDefIds.ContainsKey(_cardDefinitions[i]))
                    {
                        cardDefIds.Add(_cardDefinitions[i], true);
                    }
                }
                this.SaveNewCardsDefIDsListToPlayerPrefs(cardDefIds);
            }
        }

        public Dictionary<int, bool> GetNewCardsDefIDListFromPlayerPrefs()
        {
            Dictionary<int, bool> ids = new Dictionary<int, bool>();
            // A missing key gives an empty string, which yields an empty map.
            string idString = this.PlayerPrefsAdapter.GetString(_playerPrefsKey, string.Empty);
            if (!string.IsNullOrEmpty(idString))
            {
                string[] idStrings = idString.Split(',');
                // Steps two items at a time: item i is an ID and item i+1 is its flag. For
                // example, "3,True,7,False" gives {3: true, 7: false}. A pair whose ID or flag
                // fails to parse is skipped, and a repeated ID makes Add throw.
                for (int i = 0; i < idStrings.Length; i += 2)
                {
                    int key;
                    bool value;
                    if (int.TryParse(idStrings[i], out key) && bool.TryParse(idStrings[i + 1], out value))
                    {
                        ids.Add(key, value);
                    }
                }
            }
            return ids;
        }

        public void SaveNewCardsDefIDsListToPlayerPrefs(Dictionary<int, bool> cardDefinitions)
        {
            // A null map writes nothing, so the stored string stays as it was.
            if (cardDefinitions != null)
            {
                string idString = string.Empty;
                // Keys and Values of a dictionary that is not modified in between come out in the
                // same order, so index i pairs each key with its own value.
                var cardDefintionsKeys = cardDefinitions.Keys.ToList();
                var cardDefintionsValues = cardDefinitions.Values.ToList();
                for (int i = 0; i < cardDefinitions.Count; i++)
                {
                    if (!string.IsNullOrEmpty(idString))
                    {
                        idString += ",";
                    }
                    idString += cardDefintionsKeys[i];
                    // This is always true once an ID has been appended, so a comma always sits
                    // between an ID and its flag. For example, {3: true, 7: false} is saved as
                    // "3,True,7,False".
                    if (!string.IsNullOrEmpty(idString))
                    {
                        idString += ",";
                    }
                    idString += cardDefintionsValues[i];   
                }
                this.PlayerPrefsAdapter.SetString(_playerPrefsKey, idString);
                Debug.Log(string.Format("Saving {0} to PLayerPrefs with data: {1}", _playerPrefsKey, idString));
            }
        }
    }
}
