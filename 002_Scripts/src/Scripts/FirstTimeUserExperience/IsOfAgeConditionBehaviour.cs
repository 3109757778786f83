/*
 * Passive condition component that wraps its serialized age gate settings storage in a new
 * IsOfAgeCondition whenever GetCondition is called.
 */
using ConditionsV2;
using Settings;
using UnityEngine;

namespace Scripts.FirstTimeUserExperience
{
    public class IsOfAgeConditionBehaviour : AbstractPassiveConditionBehaviour
    {
        [SerializeField][Attributes.Require] private AgeGateSettingsStorageBehaviour _ageSettings;

        protected override ConditionsV2.ICondition GetCondition()
        {
            return new IsOfAgeCondition(_ageSettings);
        }
    }
}
