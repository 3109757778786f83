/*
 * An active condition that follows the SytavanAuth authentication state and evaluates again when
 * the user name changes.
 */
using ConditionsV2;
using UnityEngine;

// ActiveCondition with SytavanAuth.IsAuthenticated as a condition.
public class AuthenticatedWithSytavanActiveCondition : AbstractActiveCondition
{
    private bool _signedOut;
    
    public AuthenticatedWithSytavanActiveCondition(bool authenticated)
        : base(0)
    {
        // The constructor argument sets the target state. True means the condition is met while
        // signed out; false means it is met while authenticated.
        _signedOut = authenticated;

        SytavanAuth.Instance.UserNameChanged += SytavanAuth_AuthChanged;
    }

    private void SytavanAuth_AuthChanged(object sender, SytavanAuth.SytavanAuthEventHandler e)
    {
        // Evaluates again only when the new token's emptiness matches the target. For example,
        // with _signedOut true an empty token calls Evaluate, while a non-empty token is ignored.
        if (_signedOut == string.IsNullOrEmpty(e.Token))
        {
            Debug.Log("Detected SytavanAuth is authenticated: " + (!_signedOut).ToString());
            Evaluate();
        }
    }

    public override bool IsMet
    {
        get
        {
            return SytavanAuth.Instance.IsAuthenticated == !_signedOut;
        }
    }

    protected override void CleanupConditions()
    {
        if (SytavanAuth.Instance != null)
        {
            SytavanAuth.Instance.UserNameChanged -= SytavanAuth_AuthChanged;
        }
    }
}
