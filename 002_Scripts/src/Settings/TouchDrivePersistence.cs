/*
 * Stores the touch-drive flag as a bool under a fixed key through whichever player prefs adapter
 * the constructor receives. A key that has never been written reads as false.
 */
using Settings;

namespace Settings
{
    public class TouchDrivePersistence : ITouchDrivePersistable
    {
        private const string _playerPrefsKey = "IsTouchDrivingEnabled";
        private IPlayerPrefsAdapter _playerPrefsAdapter;

        public TouchDrivePersistence(IPlayerPrefsAdapter playerPrefsAdapter)
        {
            _playerPrefsAdapter = playerPrefsAdapter;
        }

        public bool IsTouchDriveEnabled
        {
            get
            {
				return _playerPrefsAdapter.GetBool(_playerPrefsKey, false);
            }
            set
            {
                _playerPrefsAdapter.SetBool(_playerPrefsKey, value);
            }
        }
    }
}
