/*
 * Sets the Button component's enabled flag to _shouldEnable when any listed active condition
 * raises Met. Subscriptions are made in Awake and removed in OnDestroy.
 */
using ConditionsV2;
using UnityEngine;
using UnityEngine.UI;

namespace AppFlow.Behaviours
{
    public class SetButtonEnabledOnConditionBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        [SerializeField]
        [Attributes.Require]
        private Button _button;

        [SerializeField]
        private bool _shouldEnable = true;

        private void Awake()
        {
            for (int i = 0; i < _conditions.Length; ++i)
            {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            // Changes the component's enabled flag, not interactable and not the GameObject;
            // repeated Met events just write the same value again.
            _button.enabled = _shouldEnable;
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _conditions.Length; ++i)
            {
                // Skips entries already destroyed during teardown.
                if (null != _conditions[i])
                {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
