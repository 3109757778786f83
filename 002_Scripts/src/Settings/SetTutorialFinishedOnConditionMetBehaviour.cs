/*
 * Marks the chosen tutorial as finished whenever any of the listed active conditions fires Met.
 * Handlers are attached in Awake and detached in OnDestroy. Several conditions firing, or one
 * condition firing more than once, just sets the same flag again.
 */
using Scripts.Settings.Persistence;
using UnityEngine;

namespace Settings
{
    public class SetTutorialFinishedOnConditionMetBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        private ConditionsV2.AbstractActiveConditionBehaviour[] _startConditions;
        [SerializeField]
        [Attributes.Require]
        private TutorialProgressMask _tutorial;

        private TutorialProgressStorage _progress = new TutorialProgressStorage();

        private void Awake()
        {
            // Prepare start conditions
            if (_startConditions != null)
            {
                // Every entry must be assigned, because a null slot throws here and stops the
                // later entries from subscribing.
                foreach (var condition in _startConditions)
                {
                    condition.Met += Condition_Met;
                }
            }
        }

        private void Condition_Met(object sender, ConditionsV2.ConditionMetEventArgs e)
        {
            Debug.Log("SetTutorialFinishedOnConditionMetBehaviour + Finished Tutorial: " + _tutorial);
            _progress.Set(_tutorial, true);
        }

        private void OnDestroy()
        {
            if (_startConditions != null)
            {
                foreach (var condition in _startConditions)
                {
                    // A null slot throws here as well, so the same rule holds during teardown.
                    condition.Met -= Condition_Met;
                }
            }
        }
    }
}
