/*
 * Persists whether the user has declined or rated the app, as two booleans in player prefs under
 * configurable keys. Both default to false when unsaved. Each get or set goes straight to storage
 * through one lazily created adapter, so the values survive restarts.
 */
using Attributes;
using Settings;
using UnityEngine;

namespace Scripts.RateMeDialog
{
    public class PersistentRateMeDialogDetailsProviderBehaviour : MonoBehaviour, IRateMeDetailsProvider
    {
        [SerializeField]
        [Require]
        private string _declinedKey = "RateMeIsDeclined";

        [SerializeField]
        [Require]
        private string _ratedKey = "RateMeIsRated";

        private IPlayerPrefsAdapter _prefs;

        /// <summary>
        /// Created on first use, so the adapter exists even if a property is read before any Unity
        /// callback has run.
        /// </summary>
        private IPlayerPrefsAdapter PlayerPrefsAdapter
        {
            get
            {
                if (_prefs == null)
                {
                    _prefs = new PlayerPrefsAdapter();
                }

                return _prefs;
            }
        }

        public bool HasDeclined
        {
            get
            {
                return PlayerPrefsAdapter
                    .GetBool(_declinedKey, false);
            }

            set
            {
                PlayerPrefsAdapter
                    .SetBool(_declinedKey, value);
            }
        }

        public bool HasRated
        {
            get
            {
                return PlayerPrefsAdapter
                    .GetBool(_ratedKey, false);
            }

            set
            {
                PlayerPrefsAdapter
                    .SetBool(_ratedKey, value);
            }
        }
    }
}
