using System;
using UnityEngine;

namespace StaticData
{
    /// <summary>
    /// A weapon card of combat training: the weapon it unlocks on the band and the slot it takes
    /// in its group's menu. Each one belongs to the ForceAwareness card that names it.
    /// </summary>
    public class CombatTrainingCardDefinition : IGetId
    {
        #region Public Getters

        public int Id { get; private set; }

        public int GroupId { get; private set; }

        /// <summary>
        /// The slot index in the group's menu, from 0.
        /// </summary>
        public int Position { get; private set; }

        public Sytavan.ForceBandToy.Weapon Weapon { get; private set; }

        public string ThumbnailPath { get; private set; }

        /// <summary>
        /// Set by the ForceAwareness card that names this training card, when that card is loaded.
        /// </summary>
        public ForceAwarenessCardDefinition ForceAwarenessDef { get; set; }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes Static Data from CSV format[comma delimeted string of values]
        /// </summary>
        public static CombatTrainingCardDefinition DeserializeCSV(string csv)
        {
            // Column order is fixed: Id, GroupId, Position, Weapon, ThumbnailPath. The weapon is
            // named as in the enum, e.g. "Saber". A bad or short row yields null.
            CombatTrainingCardDefinition def = new CombatTrainingCardDefinition();
            try
            {
                int csvParseIdx = 0;
                string[] values = StaticDataProvider.SplitCSV(csv);
                def.Id = int.Parse(values[csvParseIdx++]);
                def.GroupId = int.Parse(values[csvParseIdx++]);
                def.Position = int.Parse(values[csvParseIdx++]);
                def.Weapon = (Sytavan.ForceBandToy.Weapon)Enum.Parse(typeof(Sytavan.ForceBandToy.Weapon), values[csvParseIdx++].Trim(), true);
                def.ThumbnailPath = values[csvParseIdx++].Trim();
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
