/*
 * Reports whether one tutorial step is recorded as finished by asking a tutorial progress store
 * whether the chosen mask is set each time IsMet is read, and logs the answer.
 */
using ConditionsV2;
using UnityEngine;

namespace Scripts.Settings.Persistence
{
    public class HasFinishedTutorialCondition : AbstractCondition
    {
        private global::Settings.TutorialProgressMask _tutorial;

        private global::Settings.TutorialProgressStorage _tutorialProgress = new global::Settings.TutorialProgressStorage();

        public override bool IsMet {
            get {
                var isDone = _tutorialProgress.IsSet(_tutorial);
                Debug.Log("Tutorial " + _tutorial + " is done: " + isDone);
                return isDone;
            }
        }


        public HasFinishedTutorialCondition(global::Settings.TutorialProgressMask tutorial)
        {
            _tutorial = tutorial;
        }


        /// <summary>
        /// Nothing to release, because this condition subscribes to nothing.
        /// </summary>
        protected override void CleanupConditions()
        {
        }
    }

}
