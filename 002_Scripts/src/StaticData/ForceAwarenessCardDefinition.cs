/*
 * Holds the static data for one card, parsed from a CSV row or a SimpleJSON node, and writes it
 * back out as JSON. Setting CollectionId, RarityId or CombatTrainingId through their private
 * setters immediately looks up the linked definition on StaticDataProvider.Instance, so the
 * provider must already hold those tables when a card is parsed. Display text is not stored: each
 * deserializer builds localization keys from a prefix plus the Id, and the text properties resolve
 * those keys on every read. ToJson writes the same keys that DeserializeJSON reads, so its output
 * can be parsed back.
 */
using ForceAwareness;
using JsonFx.Json;
using Localization;
using SimpleJSON;
using System;
using UnityEngine;

namespace StaticData
{
    /// <summary>
    /// A singular card that inherently belongs to a ForceAwarenessCollection
    /// </summary>
    public class ForceAwarenessCardDefinition : IForceAwarenessCardDefinition, IGetId
    {
        #region Constants

        /// <summary>
        /// Each prefix is joined to the card Id during deserialization; for Id 12 the name key
        /// becomes "FA_CARD_NAME_12".
        /// </summary>
        private const string _nameLocKeyPrefix = "FA_CARD_NAME_";
        private const string _firstAppearanceLocKeyPrefix = "FA_FIRST_APPEARANCE_";
        private const string _affiliationsLocKeyPrefix = "FA_AFFILIATIONS_";
        private const string _connectionsLocKeyPrefix = "FA_CONNECTIONS_";
        private const string _funFactLocKeyPrefix = "FA_FUN_FACT_";
        private const string _iconPathPrefix = "FA_CARD_ICON_";

        /// <summary>
        /// JSON keys shared by ToJson and DeserializeJSON; changing one changes both the written
        /// and the accepted format.
        /// </summary>
        private const string ID_KEY = "ID";
        private const string COLLECTION_KEY = "Collection";
        private const string RARITY_KEY = "Rarity";
        private const string CATEGORY_ID_KEY = "CategoryId";
        private const string COMBAT_TRAINING_ID_KEY = "CombatTrainingId";
        private const string THUMBNAIL_KEY = "ThumbnailPath";
        private const string IMAGE_KEY = "ImagePath";

        #endregion

        #region Private Values

        private int _rarityId;
        /// <summary>
        /// Null means the card has no combat training card; CombatTrainingDef is null in that case
        /// too.
        /// </summary>
        private int? _combatTrainingId;
        private int _collecitonId;
        private string _nameLocKey;
        private string _firstAppearanceLocKey;
        private string _affiliationLocKey;
        private string _connectionLocKey;
        private string _funFactLocKey;

        #endregion

        #region Public Getters

        public int Id { get; private set; }
        public int CollectionId
        {
            get
            {
                return _collecitonId;
            }
            private set
            {
                _collecitonId = value;
                // The provider lookup uses TryGetValue, so an id missing from the collection table
                // leaves CollectionDef null rather than throwing.
                CollectionDef = StaticDataProvider.Instance.GetForceAwarenessCollectionDefinition(value);
            }
        }
        public int RarityId
        {
            get
            {
                return _rarityId;
            }
            private set
            {
                _rarityId = value;
                // RarityDef is null when the id is not in the provider's rarity table.
                RarityDef = StaticDataProvider.Instance.GetRarityDefinition(value);
            }
        }
        public int CategoryId { get; private set; }
        public int? CombatTrainingId
        {
            get
            {
                return _combatTrainingId;
            }
            private set
            {
                _combatTrainingId = value;
                // The null branch clears the linked definition so CombatTrainingDef always matches
                // CombatTrainingId.
                if (value == null)
                {
                    CombatTrainingDef = null;
                }
                else
                {
                    // Inside this branch value is known to be non-null, so the coalesce only
                    // unwraps it.
                    CombatTrainingDef = StaticDataProvider.Instance.GetCombatTrainingCardDefinition(value ?? default(int));
                    // Links the combat training definition back to this card. If the provider has
                    // no entry for the id, the lookup returns null and this line throws; in
                    // DeserializeCSV that exception is caught and the whole card is discarded.
                    CombatTrainingDef.ForceAwarenessDef = this;
                }
            }
        }
        public string ThumbnailPath { get; private set; }
        public string ImagePath { get; private set; }
        /// <summary>
        /// Set only by DeserializeJSON: true when the required fields parsed but the category or
        /// either image path was missing, leaving those fields and the combat training link at
        /// their defaults.
        /// </summary>
        public bool ParitalDeserialization { get; private set; }
        
        // Localized values
        public string Name
        {
            get
            {
                // Looked up on each read, so the text follows the current language; the key is
                // null if the object was never deserialized.
                return LocalizationUtility.GetLocalizedString(_nameLocKey);
            }
        }

        public string FirstAppearance
        {
            get
            {
                return LocalizationUtility.GetLocalizedString(_firstAppearanceLocKey);
            }
        }

        public string Affiliations
        {
            get
            {
                return LocalizationUtility.GetLocalizedString(_affiliationLocKey);
            }
        }

        public string Connections
        {
            get
            {
                return LocalizationUtility.GetLocalizedString(_connectionLocKey);
            }
        }

        public string FunFact
        {
            get
            {
                return LocalizationUtility.GetLocalizedString(_funFactLocKey);
            }
        }

        public Rarity RarityEnum
        {
            get
            {
                // Derived from the raw RarityId rather than RarityDef, so it works even when
                // RarityDef is null; ids outside 1 to 5 come back as Superior.
                return RarityDefinition.IdToRarity(RarityId);
            }
        }

        public RarityDefinition RarityDef { get; private set; }
        public CombatTrainingCardDefinition CombatTrainingDef { get; private set; }
        public ForceAwarenessCollectionDefinition CollectionDef { get; private set; }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes Static Data from CSV format[comma delimeted string of values]
        /// </summary>
        public static ForceAwarenessCardDefinition DeserializeCSV(string csv)
        {
            ForceAwarenessCardDefinition def = new ForceAwarenessCardDefinition();
            try
            {
                int csvParseIdx = 0;
                // Expected column order: Id, Collection, Rarity, Category, Thumbnail, Image,
                // CombatTraining. For "12,1,3,2,thumb,img,7" the card gets Id 12, collection 1,
                // rarity 3, category 2 and combat training card 7.
                string[] values = StaticDataProvider.SplitCSV(csv);
                def.Id = int.Parse(values[csvParseIdx++]);
                def.CollectionId = int.Parse(values[csvParseIdx++]);
                def.RarityId = int.Parse(values[csvParseIdx++]);
                def.CategoryId = int.Parse(values[csvParseIdx++]);

                def.ThumbnailPath = values[csvParseIdx++];
                def.ImagePath = values[csvParseIdx++];

                // We might not have a CA for this Card
                int combatTrainingId;
                // A seventh column that is empty or not a number leaves CombatTrainingId null; a
                // row with only six columns throws here and is discarded by the catch.
                if (int.TryParse(values[csvParseIdx++], out combatTrainingId))
                {
                    def.CombatTrainingId = combatTrainingId;
                }

                def._nameLocKey = _nameLocKeyPrefix + def.Id;
                def._firstAppearanceLocKey = _firstAppearanceLocKeyPrefix + def.Id;
                def._affiliationLocKey = _affiliationsLocKeyPrefix + def.Id;
                def._connectionLocKey = _connectionsLocKeyPrefix + def.Id;
                def._funFactLocKey = _funFactLocKeyPrefix + def.Id;
            }
            catch (Exception e)
            {
                // Any parse or lookup failure logs the message with the raw row and returns null,
                // which the provider's loader reports and skips.
                Debug.Log(e.Message + " - " + csv);
                def = null;
            }
            return def;
        }

        /// <summary>
        /// Serializes this definition into a JSONNode
        /// </summary>
        public SimpleJSON.JSONNode ToJson()
        {
            JSONClass node = new JSONClass();
            // Every number is written as a string, which DeserializeJSON's int parsing accepts.
            node[ID_KEY] = Id.ToString();
            node[COLLECTION_KEY] = CollectionId.ToString();
            node[RARITY_KEY] = RarityId.ToString();
            node[CATEGORY_ID_KEY] = CategoryId.ToString();
            // The key is left out when there is no combat training card; on reading back, that
            // value fails to parse and the id stays null.
            if(CombatTrainingId != null)
            {
                node[COMBAT_TRAINING_ID_KEY] = CombatTrainingId.ToString();
            }
            node[THUMBNAIL_KEY] = ThumbnailPath;
            node[IMAGE_KEY] = ImagePath;

            return node;
        }

        /// <summary>
        /// Deserializes a ForceAwarenessCardDefinition from a JSON string
        /// </summary>
        public static ForceAwarenessCardDefinition DeserializeJSON(string json)
        {
            // Parses the text into a node, then uses the node overload, so both entry points
            // accept the same content.
            return ForceAwarenessCardDefinition.DeserializeJSON(SimpleJSON.JSON.Parse(json));
        }

        /// <summary>
        /// Deserializes a ForceAwarenessCardDefinition from a JSON SimpleJSON.JSONNode
        /// </summary>
        public static ForceAwarenessCardDefinition DeserializeJSON(SimpleJSON.JSONNode json)
        {
            int id;
            int collectionId;
            int rarityId;
            bool requiredFields = true;
            // The &= operator does not short-circuit, so all three lookups run and each out value
            // is assigned even after an earlier failure.
            requiredFields &= json.TryGetInt(ID_KEY, out id);
            requiredFields &= json.TryGetInt(COLLECTION_KEY, out collectionId);
            requiredFields &= json.TryGetInt(RARITY_KEY, out rarityId);
            
            // Id, collection and rarity are all required; if any is missing the result is null and
            // an error is logged.
            if (requiredFields)
            {
                ForceAwarenessCardDefinition def = new ForceAwarenessCardDefinition();
                def.Id = id;
                // These setters run the provider lookups, filling CollectionDef and RarityDef.
                def.CollectionId = collectionId;
                def.RarityId = rarityId;

                def._nameLocKey = _nameLocKeyPrefix + def.Id;
                def._firstAppearanceLocKey = _firstAppearanceLocKeyPrefix + def.Id;
                def._affiliationLocKey = _affiliationsLocKeyPrefix + def.Id;
                def._connectionLocKey = _connectionsLocKeyPrefix + def.Id;
                def._funFactLocKey = _funFactLocKeyPrefix + def.Id;

                int categoryId;
                string thumbnailPath;
                string imagePath;
                bool optionalFields = true;
                optionalFields &= json.TryGetInt(CATEGORY_ID_KEY, out categoryId);
                thumbnailPath = (string)json[THUMBNAIL_KEY];
                imagePath = (string)json[IMAGE_KEY];
                // Both image paths must be non-empty for the optional block to count as complete.
                optionalFields &= !String.IsNullOrEmpty(thumbnailPath) && !String.IsNullOrEmpty(imagePath);
                def.ParitalDeserialization = !optionalFields;

                // Category, paths and combat training are applied together or not at all, so a
                // partial card keeps CategoryId 0 and null paths.
                if (optionalFields)
                {
                    def.CategoryId = categoryId;
                    def.ThumbnailPath = thumbnailPath;
                    def.ImagePath = imagePath;

                    // We might not have a CA for this Card
                    int combatTrainingId;
                    if (int.TryParse((string)json[COMBAT_TRAINING_ID_KEY], out combatTrainingId))
                    {
                        def.CombatTrainingId = combatTrainingId;
                    }
                }
                return def;
            }

            Debug.LogError("Failed to deserialize JSON snippet " + json.ToString());
            return null;
        }

        #endregion
    }
}
