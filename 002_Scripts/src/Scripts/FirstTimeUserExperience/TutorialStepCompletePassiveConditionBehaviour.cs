/*
 * Inspector wrapper that builds a tutorial step condition for the serialized step mask.
 */
using UnityEngine;
using ConditionsV2;

namespace Scripts.FirstTimeUserExperience
{
    public class TutorialStepCompletePassiveConditionBehaviour : AbstractPassiveConditionBehaviour
    {
        [SerializeField]
        private global::Settings.TutorialProgressMask _tutorialStep;

        protected override ICondition GetCondition()
        {
            return new TutorialStepCompleteCondition(_tutorialStep);
        }
    }
}
