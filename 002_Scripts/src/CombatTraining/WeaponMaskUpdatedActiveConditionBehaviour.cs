/*
 * Inspector wrapper that binds the weapons-updated condition to the weapon mask singleton.
 */
using ConditionsV2;

namespace CombatTraining
{
    public class WeaponMaskUpdatedActiveConditionBehaviour : AbstractActiveConditionBehaviour
    {
        protected override IActiveCondition GetCondition()
        {
            return new WeaponMaskUpdatedActiveCondition(SingletonBehaviour<WeaponMaskBehaviour>.Instance);
        }
    }
}
