using System;
using System.Collections.Generic;
using StaticData;

namespace Connection
{
    /// <summary>
    /// Holds counts keyed by rarity. The dictionary is stored by reference, so changes made by the
    /// sender are visible to receivers.
    /// </summary>
    public class HolocronCountReceivedEventArgs : EventArgs
    {
        //Instance Variables
        private Dictionary<Rarity, int> _rarityCounts;

        /* *********************************************************************
         * Constructor
         * *********************************************************************/
        /// <summary>
        /// Creates a HolocronCountReceivedEventArgs instance with the passed in parameters.
        /// </summary>
        /// <param name="rarityCounts">Dictionary containing all counted Holocron rarities based on surrounding toys.</param>
        public HolocronCountReceivedEventArgs(Dictionary<StaticData.Rarity, int> rarityCounts)
        {
            _rarityCounts = rarityCounts;
        }

        #region Public Properties
        /// <summary>
        /// Rarities not present in the dictionary have no entry, so check before indexing.
        /// </summary>
        public Dictionary<Rarity, int> RarityCounts
        {
            get { return _rarityCounts; }
        }

        #endregion
    }
}
