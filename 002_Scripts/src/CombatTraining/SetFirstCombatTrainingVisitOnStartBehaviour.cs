using UnityEngine;

namespace CombatTraining
{
    /// <summary>
    /// Sets the first combat training visit setting on start.
    /// </summary>
    public class SetFirstCombatTrainingVisitOnStartBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        private HasSeenWeaponSwapHelpSettingsAdapterBehaviour _firstCombatTrainingSettings;

        [SerializeField]
        private bool _valueToSet;

        /// <summary>
        /// Overwrites the stored first-visit flag on every start of this behaviour, with the value
        /// set in the inspector.
        /// </summary>
        private void Start()
        {
            _firstCombatTrainingSettings.IsFirstCombatTraining = _valueToSet;
        }
    }
}
