using Localization;
using System;
using UnityEngine;

namespace StaticData
{
    /// <summary>
    /// A grouping of ForceAwareness cards. These are used to populate the sub-screen "Galleries" in the Holocron screen
    /// </summary>
    public class ForceAwarenessCategoryDefinition : IGetId
    {
        #region Contants

        private const string _nameLocKeyPrefix = "FA_CATEGORY_NAME_";
        // Path to Icon Asset in StaticData Excel spreadsheet
        private const string _iconPathPrefix = "FA_CATEGORY_ICON_";

        #endregion Constants

        #region Public Values
        
        public int Id { get; private set; }

        public int Order { get; private set; }

        public string IconPath { get; private set; }

        private string NameLocKey { get; set; }
        public string Name { get { return LocalizationUtility.GetLocalizedString(NameLocKey); } }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes Static Data from CSV format[comma delimeted string of values]
        /// </summary>
        public static ForceAwarenessCategoryDefinition DeserializeCSV(string csv)
        {
            ForceAwarenessCategoryDefinition def = new ForceAwarenessCategoryDefinition();
            try
            {
                string[] words = StaticDataProvider.SplitCSV(csv);

                int idx = 0;
                // Columns are Id, Order, IconPath. On a parse error the partly filled object is
                // still returned, not null.
                def.Id = int.Parse(words[idx++]);              
                def.Order = int.Parse(words[idx++]);
                // E.g. id 3 gives the key "FA_CATEGORY_NAME_3".
                def.NameLocKey = _nameLocKeyPrefix + def.Id;
                def.IconPath = words[idx++];
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            return def;
        }

        #endregion
    }
}
