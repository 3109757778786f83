/*
 * Shows the signed-in user's name in a text element. Awake caches the auth singleton; Start writes
 * the name at once if already authenticated and then subscribes to name changes. OnDestroy
 * unsubscribes.
 */
using Attributes;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetTextToUserIDOnAuthenticatedBehaviour : MonoBehaviour
    {
        [SerializeField, Require] Text _text;

        SytavanAuth _authorizer;

        void Awake()
        {
            _authorizer = SingletonBehaviour<SytavanAuth>.Instance;
        }

        // Use this for initialization
        void Start()
        {
            if (_authorizer.IsAuthenticated)
            {
                _text.text = _authorizer.Username;
            }
            _authorizer.UserNameChanged += Authorizer_AuthChanged;
        }

        void Authorizer_AuthChanged(object sender, SytavanAuth.SytavanAuthEventHandler e)
        {
            // An event with a null or empty token leaves the text unchanged, so the last name
            // shown stays in place.
            if (!string.IsNullOrEmpty(e.Token))
            {
                _text.text = e.Username;
            }
        }

        void OnDestroy()
        {
            if (_authorizer != null)
            {
                _authorizer.UserNameChanged -= Authorizer_AuthChanged;
            }
        }
    }
}
