/*
 * Sets every listed GameObject active or inactive, following the _setActive flag, whenever any of
 * the listed conditions raises Met.
 */
using Attributes;
using ConditionsV2;
using UnityEngine;

namespace Utilities
{
    public class SetGameObjectsActiveOnConditionsBehaviour : MonoBehaviour
    {
        [SerializeField] [Require]
        private GameObject[] _objectsToDisable;

        [SerializeField] [Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        [SerializeField]
        private bool _setActive;

        /// <summary>
        /// Each condition's Met handler is removed again in OnDestroy, so the two loops must stay
        /// matched. A condition met more than once applies the same state again each time.
        /// </summary>
        private void Awake()
        {
            for (var i = 0; i < _conditions.Length; i++)
            {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            for (var i = 0; i < _objectsToDisable.Length; i++)
            {
                _objectsToDisable[i].SetActive(_setActive);
            }
        }

        private void OnDestroy()
        {
            for (var i = 0; i < _conditions.Length; i++)
            {
                _conditions[i].Met -= Condition_Met;
            }
        }
    }
}
