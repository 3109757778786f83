using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Sends requests that carry the signed-in user's token and hands successful replies to a
/// callback. Creates its own GameObject on first use.
/// </summary>
public class SytavanWWW : LazySingletonBehaviour<SytavanWWW>
{
    /// <summary>
    /// POSTs body as JSON through SytavanAuth. onSuccess may be null; failures are only logged.
    /// While signed out nothing is sent.
    /// </summary>
    public void AuthenticatedPOST(string url, JSONNode body, Action<WWW> onSuccess)
    {
        SytavanAuth auth = SytavanAuth.Instance;
        if (auth == null || !auth.IsAuthenticated)
        {
            Debug.LogWarning("SytavanWWW + Not signed in, so the POST to " + url + " was not sent.");
            return;
        }

        string json = body != null ? body.ToString() : "{}";
        StartCoroutine(CR_Send(url, auth.StartAuthenticatedRequest(url, json), onSuccess));
    }

    private IEnumerator CR_Send(string url, WWW request, Action<WWW> onSuccess)
    {
        yield return request;

        // A null or empty error means success.
        if (string.IsNullOrEmpty(request.error))
        {
            if (onSuccess != null)
            {
                onSuccess(request);
            }
        }
        else
        {
            Debug.LogError("SytavanWWW + Request to " + url + " failed with error: " + request.error);
        }
    }
}
