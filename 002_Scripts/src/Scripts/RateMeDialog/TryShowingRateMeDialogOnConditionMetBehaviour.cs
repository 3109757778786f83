/*
 * Evaluates the rate prompt each time any configured start condition reports met. It subscribes in
 * Awake and unsubscribes in OnDestroy. The shower behaviour still applies its own gates, so a met
 * condition need not show anything.
 */
using Attributes;
using ConditionsV2;
using UnityEngine;

namespace Scripts.RateMeDialog
{
    public class TryShowingRateMeDialogOnConditionMetBehaviour : MonoBehaviour
    {
        [Require]
        [SerializeField]
        private RateMeDialogShowerBehaviour _dialogShower;

        [SerializeField]
        [Require]
        private AbstractActiveConditionBehaviour[] _startConditions;

        private void Awake()
        {
            for (int i = 0; i < _startConditions.Length; i++)
            {
                _startConditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            _dialogShower.Evaluate();
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _startConditions.Length; i++)
            {
                var condition = _startConditions[i];
                // Skips entries that were destroyed or never assigned, which Unity reports as
                // null.
                if (condition != null)
                {
                    condition.Met -= Condition_Met;
                }
            }
        }
    }
}
