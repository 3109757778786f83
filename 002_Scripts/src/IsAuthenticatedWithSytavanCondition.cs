/*
 * A plain condition whose IsMet reads SytavanAuth's authentication state each time it is asked. It
 * subscribes to nothing, so cleanup has nothing to release.
 */
using ConditionsV2;
using UnityEngine;

// ICondition with SytavanAuth.IsAuthenticated as a condition.
public class IsAuthenticatedWithSytavanCondition : AbstractCondition
{
    public IsAuthenticatedWithSytavanCondition()
        : base()
    {
    }

    public override bool IsMet
    {
        get
        {
            return SytavanAuth.Instance.IsAuthenticated;
        }
    }

    protected override void CleanupConditions()
    {
    }
}
