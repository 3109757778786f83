/*
 * Passive condition component that builds a HasCompletedAgeGateCondition over its serialized age
 * gate settings storage each time GetCondition is called.
 */
using ConditionsV2;
using Settings;
using UnityEngine;

namespace Scripts.FirstTimeUserExperience
{
    public class HasCompletedAgeGateConditionBehaviour : AbstractPassiveConditionBehaviour
    {
        [Attributes.Require][SerializeField] private AgeGateSettingsStorageBehaviour _ageGateSettings;

        protected override ConditionsV2.ICondition GetCondition ()
        {
            return new HasCompletedAgeGateCondition (_ageGateSettings);
        }
    }
}
