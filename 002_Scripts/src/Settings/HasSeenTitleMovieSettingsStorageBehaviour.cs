/*
 * Persists whether the title movie has been seen as a boolean in player prefs, defaulting to
 * false. The adapter is created on first access, so the property works even before any Unity
 * callback.
 */
using UnityEngine;

namespace Settings
{
    public class HasSeenTitleMovieSettingsStorageBehaviour : MonoBehaviour
    {
        private const string kHasSeenTitleMovie = "HasSeenTitleMovie";
        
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

        public bool HasSeenTitleMovie
        {
            get { return PlayerPrefsAdapter.GetBool(kHasSeenTitleMovie, false); }
            set { PlayerPrefsAdapter.SetBool(kHasSeenTitleMovie, value); }
        }
    }
}
