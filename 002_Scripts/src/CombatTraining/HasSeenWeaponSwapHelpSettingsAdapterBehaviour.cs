using Settings;
using UnityEngine;

namespace CombatTraining
{
    /// <summary>
    /// Stores whether this is the player's first combat training visit.
    /// </summary>
    public class HasSeenWeaponSwapHelpSettingsAdapterBehaviour : AbstractSettingsStorageBehaviour
    {
        private const string kIsFirstCombatTraining = "IsFirstCombatTraining";

        /// <summary>
        /// Determines if the player has visited the CombatTraining module
        /// for the first time.
        /// </summary>
        public bool IsFirstCombatTraining
        {
            // When nothing has been stored yet, the value defaults to true, so a new player counts
            // as a first visit.
            get { return GetBool (kIsFirstCombatTraining, true); }
            set { SetBool (kIsFirstCombatTraining, value); }
        }

        void Awake()
        {
            // Set in Awake, so the key is in place before other behaviours' Start methods read or
            // write the setting.
            DefaultKey = kIsFirstCombatTraining;
        }
    }
}
