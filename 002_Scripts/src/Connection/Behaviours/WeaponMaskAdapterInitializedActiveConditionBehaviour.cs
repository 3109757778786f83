/*
 * Gives the behaviour-based condition system a WeaponMaskAdapterInitializedActiveCondition built
 * on the ForceBandWeaponMaskAdapterBehaviour singleton, with resolution code 0.
 */
using Condition;
using ConditionsV2;
using Connection;
using Connection.Behaviours;
using UnityEngine;

namespace Connection.Behaviours
{
    public class WeaponMaskAdapterInitializedActiveConditionBehaviour : AbstractActiveConditionBehaviour
    {
        protected override IActiveCondition GetCondition()
        {
            return new WeaponMaskAdapterInitializedActiveCondition(ForceBandWeaponMaskAdapterBehaviour.Instance, 0);
        }
    }
}
