/*
 * Scene component that gives its passive condition base a finished-tutorial check for the tutorial
 * mask set in the Inspector.
 */
using ConditionsV2;
using UnityEngine;

namespace Scripts.Settings.Persistence {

    public class HasFinishedTutorialConditionBehaviour : AbstractPassiveConditionBehaviour {
        [SerializeField] private global::Settings.TutorialProgressMask _tutorial;

        /// <summary>
        /// Each call builds a new condition instance.
        /// </summary>
        protected override ICondition GetCondition() {
            return new HasFinishedTutorialCondition(_tutorial);
        }
    }

}
