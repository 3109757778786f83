/*
 * Persists whether the user completed droid control as a boolean in player prefs, defaulting to
 * false. Every get and set goes through a lazily created adapter.
 */
using UnityEngine;

namespace Settings
{
    public class HasCompletedDroidControlSettingsStorageBehaviour : MonoBehaviour
    {
        private const string kHasCompletedDroidControl = "HasCompletedDroidControl";
        
        private PlayerPrefsAdapter _playerPrefsAdapter;

        private PlayerPrefsAdapter PlayerPrefsAdapter
        {
            get
            {
                if (_playerPrefsAdapter == null)
                {
                    _playerPrefsAdapter = new PlayerPrefsAdapter();
                }

                return _playerPrefsAdapter;
            }
        }

        public bool HasCompletedDroidControl
        {
            get { return PlayerPrefsAdapter.GetBool(kHasCompletedDroidControl, false); }
            set { PlayerPrefsAdapter.SetBool(kHasCompletedDroidControl, value); }
        }
    }
}
