/*
 * Builds the active condition from the serialized _signedOut flag. Ticking the flag in the
 * inspector makes the condition require a signed-out user.
 */
using UnityEngine;

using ConditionsV2;

// AbstractActiveConditionBehaviour with a AuthenticatedWithSytavanActiveCondition condition.
public class AuthenticatedWithSytavanActiveConditionBehaviour :
    AbstractActiveConditionBehaviour<AuthenticatedWithSytavanActiveCondition>
{
    [SerializeField]
    private bool _signedOut;

    protected override IActiveCondition GetCondition()
    {
        return new AuthenticatedWithSytavanActiveCondition(_signedOut);
    }
}
