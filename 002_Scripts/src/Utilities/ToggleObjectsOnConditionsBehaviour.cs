using Attributes;
using ConditionsV2;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Every condition triggers the same toggle. Disabling runs after enabling, so an object listed
    /// in both arrays ends inactive.
    /// </summary>
    public class ToggleObjectsOnConditionsBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The objects that will be enabled when one of the given conditions is met
        /// </summary>
        [Require]
        [SerializeField]
        private GameObject[] _objectsToEnable;

        /// <summary>
        /// The objects that will be disabled when one of the given conditions is met
        /// </summary>
        [Require]
        [SerializeField]
        private GameObject[] _objectsToDisable;

        /// <summary>
        /// Conditions that will be evaluated
        /// </summary>
        [Require]
        [SerializeField]
        private AbstractActiveConditionBehaviour[] _conditions;

        /// <summary>
        /// Loop through each condition and attach an event handler
        /// </summary>
        private void Awake()
        {
            // Every element must be assigned, because a null entry throws here. Unlike the monitor
            // variant, this subscribes in Awake.
            for (int i = 0; i < _conditions.Length; i++)
            {
                _conditions[i].Met += Condition_Met;
            }
        }
        
        /// <summary>
        /// Handles turning off and on objects when one of our conditions have been met
        /// </summary>
        /// <param name="sender">Event handler sender</param>
        /// <param name="e">Event arguements</param>
        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            //Loop through our objects to enable and enable them
            for (int i = 0; i < _objectsToEnable.Length; i++)
            {
                _objectsToEnable[i].SetActive(true);
            }

            //Loop through our objects to disable and disable them
            for (int i = 0; i < _objectsToDisable.Length; i++)
            {
                _objectsToDisable[i].SetActive(false);
            }
        }

        /// <summary>
        /// Cleanup our event handlers when the object is destroyed
        /// </summary>
        private void OnDestroy()
        {
            for (int i = 0; i < _conditions.Length; i++)
            {
                // Skips conditions that were destroyed before this object.
                if(_conditions[i] != null)
                    _conditions[i].Met -= Condition_Met;
            }
        }
    }
}
