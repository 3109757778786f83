/*
 * Holds one card's definition with its owned and opened counts, and converts it to and from JSON.
 * Two JSON shapes are read: an Id entry with numeric Owned and Opened counts, and a HolocronID
 * entry for a single card whose Opened value is true or false. ToJSON writes only the first shape.
 */
using System;
using SimpleJSON;
using UnityEngine;

namespace ForceAwareness
{
    public class CardData : ICard
    {
        private const string ID_KEY = "Id";
        private const string HOLOCRON_ID_KEY = "HolocronID";
        private const string OWN_KEY = "Owned";
        private const string OPEN_KEY = "Opened";

        private StaticData.ForceAwarenessCardDefinition _cardDefinition;
        private int _numOpened;

        public CardData (StaticData.ForceAwarenessCardDefinition cardDefinition, int count, int numberOpened = 0)
        {
            _cardDefinition = cardDefinition;
            // NumOwned is set before NumOpened so that the clamp in NumOpened uses the new count.
            NumOwned = count;
            NumOpened = numberOpened;
        }

        public CardData(int cardId, int count, int numberOpened = 0)
        {
            _cardDefinition = StaticData.StaticDataProvider.Instance.GetForceAwarenessCardDefinition(cardId);
            NumOwned = count;
            NumOpened = numberOpened;
        }

        public int Id
        {
            get { return _cardDefinition.Id; }
        }

        public int NumOwned
        {
            get;
            set;
        }

        /// <summary>
        /// Clamped to NumOwned when set: with 2 owned, setting 5 stores 2. Lowering NumOwned later
        /// does not re-clamp an existing value.
        /// </summary>
        public int NumOpened
        {
            get
            {
                return _numOpened;
            }
            set
            {
                _numOpened = value;
                if (_numOpened > NumOwned)
                {
                    _numOpened = NumOwned;
                }
            }
        }

        /// <summary>
        /// Looked up from static data on each access, as Category is, rather than cached.
        /// </summary>
        public StaticData.RarityDefinition Rarity
        {
            get { return StaticData.StaticDataProvider.Instance.GetRarityDefinition(_cardDefinition.RarityId); }
        }

        public StaticData.ForceAwarenessCardDefinition CardDef
        {
            get { return _cardDefinition; }
        }

        public StaticData.ForceAwarenessCategoryDefinition Category
        {
            get
            {
                return StaticData.StaticDataProvider.Instance.GetForceAwarenessCategoryDefinition(_cardDefinition.CategoryId);
            }
        }

        public JSONNode ToJSON()
        {
            JSONClass result = new JSONClass();
            // Numbers are written as strings, which the TryParse calls in DeserializeJSONNode read
            // back.
            result[ID_KEY] = Id.ToString();
            result[OWN_KEY] = NumOwned.ToString();
            result[OPEN_KEY] = NumOpened.ToString();

            return result;
        }

        internal static CardData DeserializeJSONNode(JSONNode node)
        {
            int id;
            int count = 0;
            int numOpened = 0;
            bool successfulParse = true;

            // The Id shape is tried first, and both counts must also parse; any failure
            // accumulates into successfulParse. Example: Id "12", Owned "3", Opened "1" gives card
            // 12 with 3 owned and 1 opened.
            if (int.TryParse(node[ID_KEY], out id))
            {
                successfulParse &= int.TryParse(node[OWN_KEY], out count);
                successfulParse &= int.TryParse(node[OPEN_KEY], out numOpened);
            }
            else if (int.TryParse(node[HOLOCRON_ID_KEY], out id))
            {
                //We are parssing an unopened card
                count = 1;
                // This matches on the node's text rather than a parsed boolean. "true" is checked
                // first, so text containing both words reads as opened.
                string openedString = node[OPEN_KEY].ToString();
                if (openedString.Contains("true"))
                {
                    numOpened = 1; 
                }
                else if (openedString.Contains("false"))
                {
                    numOpened = 0;
                }
                else
                {
                    successfulParse = false; 
                }
            }
            else
            {
                successfulParse = false;
            }

            if (successfulParse)
            {
                CardData newCard = new CardData(id, count, numOpened);
                // An id with no static definition yields null without logging, unlike a parse
                // failure.
                if (newCard.CardDef == null)
                {
                    return null;
                }

                return newCard;
            }
            else
            {
                Debug.LogError("Failed to deserialize card with JSON data " + node.ToString());
            }

            return null;

        }
    }
}
