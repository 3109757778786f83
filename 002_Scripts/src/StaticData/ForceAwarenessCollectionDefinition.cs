using System;
using UnityEngine;

namespace StaticData
{
    /// <summary>
    /// A grouping of ForceAwareness cards. These are used to populate the sub-screen "Galleries" in the Holocron screen
    /// </summary>
    public class ForceAwarenessCollectionDefinition : IGetId
    {
        public int Id { get; private set; }

        #region Deserialization 

        /// <summary>
        /// Deserializes Static Data from CSV format[comma delimeted string of values]
        /// </summary>
        public static ForceAwarenessCollectionDefinition DeserializeCSV(string csv)
        {
            ForceAwarenessCollectionDefinition def = new ForceAwarenessCollectionDefinition();
            try
            {
                string[] words = StaticDataProvider.SplitCSV(csv);

                int idx = 0;
                // On a bad row the object is still returned with Id 0, so bad rows collapse onto
                // key 0 in the provider.
                def.Id = int.Parse(words[idx++]);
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
