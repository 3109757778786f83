using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Holds the user's sign-in with the account service. Authenticate asks the sign-in URL set in the
/// inspector; only a reply that carries a token signs the user in. With no URL set, or on any
/// failure, the user stays signed out.
/// </summary>
public class SytavanAuth : SingletonBehaviour<SytavanAuth>
{
    private const string TOKEN_KEY = "token";
    private const string USERNAME_KEY = "username";

    /// <summary>
    /// Answers a GET with a JSON object such as {"token": "abc", "username": "Luke"}. Left empty,
    /// Authenticate makes no request.
    /// </summary>
    [SerializeField]
    private string _authenticationUrl = string.Empty;

    private string _token = string.Empty;
    private string _username = string.Empty;
    private Coroutine _authenticationCoroutine;

    /// <summary>
    /// Raised when an authentication attempt finishes, successful or not, and on sign-out. The
    /// token is empty whenever the user is signed out.
    /// </summary>
    public event EventHandler<SytavanAuthEventHandler> UserNameChanged;

    public bool IsAuthenticated
    {
        get { return !string.IsNullOrEmpty(_token); }
    }

    /// <summary>
    /// Empty while signed out.
    /// </summary>
    public string Username
    {
        get { return _username; }
    }

    /// <summary>
    /// Follows the production state provider, so one inspector flag picks the hosts for every
    /// web service. Without a provider only debug builds use the staging endpoints.
    /// </summary>
    public bool UseProductionEndpoints
    {
        get
        {
            SytavanProductionStateProvider provider = SytavanProductionStateProvider.Instance;
            if (provider != null)
            {
                return provider.IsProductionBuild;
            }

            return !Debug.isDebugBuild;
        }
    }

    /// <summary>
    /// Starts a new attempt, dropping any attempt still waiting for its answer. The result comes
    /// through UserNameChanged.
    /// </summary>
    public void Authenticate()
    {
        if (_authenticationCoroutine != null)
        {
            StopCoroutine(_authenticationCoroutine);
            _authenticationCoroutine = null;
        }

        if (string.IsNullOrEmpty(_authenticationUrl))
        {
            Debug.LogWarning("SytavanAuth + No sign-in URL is set, so the user stays signed out.");
            SetCredentials(string.Empty, string.Empty);
            return;
        }

        _authenticationCoroutine = StartCoroutine(CR_Authenticate(_authenticationUrl));
    }

    public void SignOut()
    {
        if (_authenticationCoroutine != null)
        {
            StopCoroutine(_authenticationCoroutine);
            _authenticationCoroutine = null;
        }

        SetCredentials(string.Empty, string.Empty);
    }

    /// <summary>
    /// POSTs json to url as application/json. The bearer token is attached only while signed in;
    /// callers check IsAuthenticated first.
    /// </summary>
    public WWW StartAuthenticatedRequest(string url, string json)
    {
        var headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        if (IsAuthenticated)
        {
            headers["Authorization"] = "Bearer " + _token;
        }

        byte[] body = Encoding.UTF8.GetBytes(json ?? string.Empty);
        return new WWW(url, body, headers);
    }

    private IEnumerator CR_Authenticate(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        _authenticationCoroutine = null;

        string token = string.Empty;
        string username = string.Empty;

        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                JSONNode reply = JSON.Parse(www.text);
                if (reply != null)
                {
                    token = (string)reply[TOKEN_KEY] ?? string.Empty;
                    username = (string)reply[USERNAME_KEY] ?? string.Empty;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("SytavanAuth + Unreadable sign-in reply: " + e.Message);
                token = string.Empty;
            }
        }
        else
        {
            Debug.LogError("SytavanAuth + Sign-in failed with error: " + www.error);
        }

        // A reply without a token leaves the user signed out, whatever else it holds.
        if (string.IsNullOrEmpty(token))
        {
            username = string.Empty;
        }

        SetCredentials(token, username);
    }

    private void SetCredentials(string token, string username)
    {
        _token = token;
        _username = username;

        if (UserNameChanged != null)
        {
            UserNameChanged(this, new SytavanAuthEventHandler(_token, _username));
        }
    }

    #region Event Args

    /// <summary>
    /// The sign-in state after a change; Token and Username are empty when signed out.
    /// </summary>
    public class SytavanAuthEventHandler : EventArgs
    {
        public SytavanAuthEventHandler(string token, string username)
        {
            Token = token;
            Username = username;
        }

        public string Token { get; private set; }

        public string Username { get; private set; }
    }

    #endregion
}
