/*
 * Stores the app launch count in player prefs under a configurable key, defaulting to 0 when
 * nothing is saved. Both accessors create the prefs adapter lazily on first use.
 */
using Attributes;
using Settings;
using UnityEngine;

namespace Scripts.RateMeDialog
{
    public class LaunchCountProviderBehaviour : MonoBehaviour, ILaunchCountProvider
    {
        [Require]
        [SerializeField]
        private string _launchCountPrefsKey = "AppLaunchedCount";

        private PlayerPrefsAdapter _prefs;

        public int LaunchCount
        {
            get
            {
                if (_prefs == null)
                {
                    _prefs = new PlayerPrefsAdapter();
                }

                // Storage is read on every access, so an increment made elsewhere is seen at once.
                return _prefs.GetInt(_launchCountPrefsKey, 0);
            }

            set
            {
                if (_prefs == null)
                {
                    _prefs = new PlayerPrefsAdapter();
                }

                _prefs.SetInt(_launchCountPrefsKey, value);
            }
        }
    }
}
