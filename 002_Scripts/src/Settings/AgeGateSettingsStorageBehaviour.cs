using UnityEngine;

namespace Settings
{
    /// <summary>
    /// Age-gate state. Completion is saved as a bit in the first-run progress mask, and the age
    /// under its own prefs key.
    /// </summary>
    public class AgeGateSettingsStorageBehaviour : MonoBehaviour, IAgeSettings
    {
        private FTUEProgressStorage _ftueProgressStorage = new FTUEProgressStorage();
        private PlayerPrefsAdapter _playerPrefsAdapter = new PlayerPrefsAdapter();

        [SerializeField]
        private int _minimumAge = 13;
        
        public int PlayerAge
        {
            get { return _playerPrefsAdapter.GetInt("PlayerAge", 0); }
            set { _playerPrefsAdapter.SetInt("PlayerAge", value); }
        }

        public bool HasCompletedAgeGate
        {
            get { return _ftueProgressStorage.IsSet(FTUEProgressMask.AgeGate); }
            set { _ftueProgressStorage.Set(FTUEProgressMask.AgeGate, value); }
        }

        public bool IsMinimumAgeOrOlder
        {
            // PlayerAge starts at 0, so until it is set this reads false for any positive minimum.
            get { return PlayerAge >= MinimumAge; }
        }

        public int MinimumAge
        {
            get { return _minimumAge; }
        }
    }
}
