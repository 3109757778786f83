using System;
using UnityEngine;

namespace StaticData
{
    /// <summary>
    /// A gesture shown on the back of a combat training card; a card has one or two.
    /// </summary>
    public class CombatTrainingGestureDefinition : IGetId
    {
        #region Public Getters

        public int Id { get; private set; }

        /// <summary>
        /// The id of the CombatTrainingCardDefinition this gesture belongs to.
        /// </summary>
        public int CardId { get; private set; }

        /// <summary>
        /// The key of the gesture object that the card back places.
        /// </summary>
        public string GesturePath { get; private set; }

        /// <summary>
        /// The localization key of the gesture's description.
        /// </summary>
        public string GestureDescriptionKey { get; private set; }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes Static Data from CSV format[comma delimeted string of values]
        /// </summary>
        public static CombatTrainingGestureDefinition DeserializeCSV(string csv)
        {
            // Column order is fixed: Id, CardId, GesturePath, GestureDescriptionKey. A bad or short
            // row yields null.
            CombatTrainingGestureDefinition def = new CombatTrainingGestureDefinition();
            try
            {
                int csvParseIdx = 0;
                string[] values = StaticDataProvider.SplitCSV(csv);
                def.Id = int.Parse(values[csvParseIdx++]);
                def.CardId = int.Parse(values[csvParseIdx++]);
                def.GesturePath = values[csvParseIdx++].Trim();
                def.GestureDescriptionKey = values[csvParseIdx++].Trim();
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
