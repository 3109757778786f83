/*
 * Persists whether the celebration screen has been seen as a boolean in player prefs, defaulting
 * to false, through a lazily created adapter.
 */
using UnityEngine;

namespace Settings
{
    public class HasSeenHolocronCelebrationScreenStorageBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Public, so other code can address the same prefs key directly.
        /// </summary>
        public const string _hasSeenHolocronCelebrationScreen = "HasSeenHolocronCelebrationScreen";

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

        public bool HasSeenHolocronCelebrationScreen
        {
            get { return PlayerPrefsAdapter.GetBool(_hasSeenHolocronCelebrationScreen, false); }
            set { PlayerPrefsAdapter.SetBool(_hasSeenHolocronCelebrationScreen, value); }
        }
    }
}
