/*
 * Condition whose IsMet reads HasCompletedAgeGate from the settings on every query, so it follows
 * later changes; nothing is subscribed, so cleanup has nothing to release.
 */
using ConditionsV2;

namespace Scripts.FirstTimeUserExperience
{
    public class HasCompletedAgeGateCondition : AbstractCondition
    {
        private global::Settings.IAgeSettings _ageSettings;

        public override bool IsMet
        {
            get { return _ageSettings.HasCompletedAgeGate; }
        }

        public HasCompletedAgeGateCondition(global::Settings.IAgeSettings ageSettings)
        {
            _ageSettings = ageSettings;
        }

        protected override void CleanupConditions() { }
    }
}
