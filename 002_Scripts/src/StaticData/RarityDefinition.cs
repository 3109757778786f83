/*
 * Maps card rarity tiers between numeric ids and the Rarity enum, steps a tier up or down, and
 * parses a rarity row from CSV into its id, localized name key and display colour.
 */
using Localization;
using System;
using UnityEngine;

namespace StaticData
{
    /// <summary>
    /// A rarity tier of a card, with its display colour and localized name
    /// </summary>
    public class RarityDefinition : IGetId
    {
        #region Constants

        private const string _nameLocKeyPrefix = "RARITY_NAME_";

        #endregion

        public int Id { get; private set; }

        public Color Color { get; private set; }

        private string NameLocKey { get; set; }
        public Rarity Rarity { get; private set; }
        public string Name { get { return LocalizationUtility.GetLocalizedString(NameLocKey); } }

        #region Deserialization

        /// <summary>
        /// Deserializes Static Data from CSV format[comma delimeted string of values]
        /// </summary>
        public static RarityDefinition DeserializeCSV(string csv)
        {
            RarityDefinition def = new RarityDefinition();
            try
            {
                string[] words = StaticDataProvider.SplitCSV(csv);
                
                // Column 0 holds the id and column 2 the colour; column 1 is not read.
                def.Id = int.Parse(words[0]);
                def.Rarity = IdToRarity(def.Id);
                def.NameLocKey = _nameLocKeyPrefix + def.Id;

                Color color = new Color();
                // The colour is parsed as an HTML colour string; if parsing fails, Color keeps the
                // default value of the struct.
                if (ColorUtility.TryParseHtmlString(words[2], out color))
                {
                    def.Color = color;
                }
            }
            catch (Exception e)
            {
                // The exception is only logged and the partly filled object is still returned, so
                // the provider stores it under whatever Id was set, which is 0 if the id column
                // failed.
                Debug.Log(e.Message);
            }
            return def;
        }

        #endregion

        /// <summary>
        /// Ids 1 to 5 map to Common through Ultimate in order; any other id, such as 0 or 6, falls
        /// back to Superior.
        /// </summary>
        public static Rarity IdToRarity(int id)
        {
            switch (id)
            {
                case 1:
                    return Rarity.Common;
                case 2:
                    return Rarity.Uncommon;
                case 3:
                    return Rarity.Rare;
                case 4:
                    return Rarity.Superior;
                case 5:
                    return Rarity.Ultimate;
            }
            return Rarity.Superior;
        }

        /// <summary>
        /// Inverse of IdToRarity for the five tiers; an unhandled enum value gives 0, which
        /// IdToRarity would turn into Superior.
        /// </summary>
        public static int RarityToId(Rarity rarity)
        {
            switch(rarity)
            {
                case Rarity.Common:
                    return 1;
                case Rarity.Uncommon:
                    return 2;
                case Rarity.Rare:
                    return 3;
                case Rarity.Superior:
                    return 4;
                case Rarity.Ultimate:
                    return 5;
            }
            return 0;
        }

        /// <summary>
        /// Ultimate has no higher tier, so it, like any unhandled value, is returned unchanged.
        /// </summary>
        public static Rarity GetNextHigherRarity(Rarity currentRarity)
        {
            Rarity rarity = currentRarity;
            switch(currentRarity)
            {
                case Rarity.Common:
                    rarity = Rarity.Uncommon;
                    break;
                case Rarity.Uncommon:
                    rarity = Rarity.Rare;
                    break;
                case Rarity.Rare:
                    rarity = Rarity.Superior;
                    break;
                case Rarity.Superior:
                    rarity = Rarity.Ultimate;
                    break;
            }
            return rarity;
        }

        /// <summary>
        /// Common has no lower tier, so it, like any unhandled value, is returned unchanged.
        /// </summary>
        public static Rarity GetNextLowerRarity(Rarity currentRarity)
        {
            Rarity rarity = currentRarity;
            switch (currentRarity)
            {
                case Rarity.Uncommon:
                    rarity = Rarity.Common;
                    break;
                case Rarity.Rare:
                    rarity = Rarity.Uncommon;
                    break;
                case Rarity.Superior:
                    rarity = Rarity.Rare;
                    break;
                case Rarity.Ultimate:
                    rarity = Rarity.Superior;
                    break;
            }
            return rarity;
        }
    }
}
