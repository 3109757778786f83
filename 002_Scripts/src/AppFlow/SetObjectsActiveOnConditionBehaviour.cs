/*
 * Sets a list of GameObjects active or inactive whenever any listed active condition raises Met.
 * Handlers are attached in Awake and detached in OnDestroy.
 */
using Attributes;
using ConditionsV2;
using UnityEngine;

namespace AppFlow
{
    public class SetObjectsActiveOnConditionBehaviour : MonoBehaviour
    {
        /// <summary>
        /// True activates the objects and false deactivates them. The same value is applied on
        /// every Met.
        /// </summary>
        [SerializeField]
        private bool _enable;

        [Require]
        [SerializeField]
        private GameObject[] _objectsToSetActive;

        [Require]
        [SerializeField]
        private AbstractActiveConditionBehaviour[] _conditions;

        private void Awake()
        {
            for (int i = 0; i < _conditions.Length; i++)
            {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            for (int i = 0; i < _objectsToSetActive.Length; i++)
            {
                _objectsToSetActive[i].SetActive(_enable);
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _conditions.Length; i++)
            {
                // Skips entries that are already destroyed, because Unity does not guarantee the
                // order in which objects are destroyed.
                if (_conditions[i] != null)
                {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
