/*
 * Passive condition that is met once the given tutorial step is set in stored tutorial progress.
 * It owns a new progress storage object and rechecks it on each IsMet read, so there is nothing to
 * clean up.
 */
using Settings;
using ConditionsV2;

namespace Scripts.FirstTimeUserExperience
{
    public class TutorialStepCompleteCondition : AbstractCondition
    {
        private TutorialProgressMask _tutorialStep;
        private TutorialProgressStorage _progress;

        public TutorialStepCompleteCondition(TutorialProgressMask tutorialStep)
        {
            _tutorialStep = tutorialStep;
            _progress = new TutorialProgressStorage ();
        }

        public override bool IsMet
        {
            get
            {
                return _progress.IsSet(_tutorialStep);
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
