/*
 * Condition that is met when the settings report the minimum age or older; the value is read live
 * on each IsMet query, and there are no subscriptions to clean up.
 */
using ConditionsV2;
using Settings;

namespace Scripts.FirstTimeUserExperience
{
    public class IsOfAgeCondition : AbstractCondition
    {
        private IAgeSettings _ageSettings;

        public override bool IsMet
        {
            get { return _ageSettings.IsMinimumAgeOrOlder;}
        }

        public IsOfAgeCondition(IAgeSettings ageSettings)
        {
            _ageSettings = ageSettings;
        }

        protected override void CleanupConditions() { }
    }
}
