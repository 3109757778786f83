/*
 * Runs one runnable when the assigned presentation ends with the chosen resolution; it subscribes
 * in Awake, so the presentation must be assigned then, and unsubscribes in OnDestroy.
 */
using ConditionsV2;
using Runnables;
using UnityEngine;

namespace ModulePresentationV2
{
    public class RunRunnableOnModuleEndedBehaviour : MonoBehaviour
    {
        [SerializeField] private ModulePresentationBehaviour _presentation;
        [SerializeField] private ConditionResolution _expectedResolution;
        [SerializeField] private AbstractRunnableBehaviour _runnable;

        private void Awake()
        {
            _presentation.Ended += HandleEnded;
        }

        private void OnDestroy()
        {
            if (_presentation != null)
            {
                _presentation.Ended -= HandleEnded;
            }
        }

        private void HandleEnded(object sender, ModuleEndedEventArgs e)
        {
            // Compares against the enum's underlying value, so a resolution whose value is 2
            // matches only End(2).
            if (e.ResolutionCode == (int)_expectedResolution)
            {
                _runnable.Run();
            }
        }
    }
}
