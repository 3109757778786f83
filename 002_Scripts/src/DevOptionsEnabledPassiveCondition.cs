/*
 * A condition that is met only while the production-state singleton reports developer options
 * enabled. The flag is read fresh on every query, and cleanup has nothing to release.
 */
using ConditionsV2;
using UnityEngine;

public class DevOptionsEnabledPassiveCondition : AbstractCondition
{
    public override bool IsMet
    {
        get
        {
            return SingletonBehaviour<SytavanProductionStateProvider>.Instance.EnableDevOptions;
        }
    }

    protected override void CleanupConditions()
    {
    }
}
