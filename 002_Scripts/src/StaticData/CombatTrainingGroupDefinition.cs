using System;
using UnityEngine;

namespace StaticData
{
    /// <summary>
    /// A group of combat training cards, shown together in the combat training menu.
    /// </summary>
    public class CombatTrainingGroupDefinition : IGetId
    {
        public int Id { get; private set; }

        #region Deserialization

        /// <summary>
        /// Deserializes Static Data from CSV format[comma delimeted string of values]
        /// </summary>
        public static CombatTrainingGroupDefinition DeserializeCSV(string csv)
        {
            // Only the first column, the id, is read. A bad row yields null.
            CombatTrainingGroupDefinition def = new CombatTrainingGroupDefinition();
            try
            {
                string[] words = StaticDataProvider.SplitCSV(csv);
                def.Id = int.Parse(words[0]);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + " - " + csv);
                def = null;
            }
            return def;
        }

        #endregion
    }
}
