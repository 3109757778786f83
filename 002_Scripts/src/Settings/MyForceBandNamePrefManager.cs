/*
 * Stores the paired band's name and nickname in player preferences and announces each change.
 * Reads go straight to the preferences adapter with a fallback, so nothing is held in memory. Each
 * setter writes first and then raises its event with the new value. A name equal to "none" counts
 * as no name, and an empty nickname counts as no nickname. ForgetForceBand resets both values and
 * fires both events.
 */
using Scripts.Connection;
using System;

namespace Settings {

    /// <summary>
    /// Carries the new value for both the name event and the nickname event.
    /// </summary>
    public class ForceBandNameUpdatedEventArgs : EventArgs {

        private string _name;


        public ForceBandNameUpdatedEventArgs(string name) {
            _name = name;
        }


        public string Name {
            get {
                return _name;
            }
        }


    }


    public class MyForceBandNamePrefManager : IForceBandNamePrefManager {

        /// <summary>
        /// Returned when no name is saved and compared against by HasName, so saving exactly "none"
        /// reads as having no name.
        /// </summary>
        private const string _kDefaultValue = "none";
        private const string _kName = "MyForceBandName";
        private const string _kNicknameKey = "MyForceBandNickName";
        private const string _kDefaultNicknameValue = "";

        private IPlayerPrefsAdapter _playerPrefsAdapter;
        private IConnectionAdapter _connectionAdapter;

        public event EventHandler<ForceBandNameUpdatedEventArgs>ForceBandNameUpdated;

        public event EventHandler<ForceBandNameUpdatedEventArgs> ForceBandNickNameUpdated;

        public string DefaultValue {
            get {
                return _kDefaultValue;
            }
        }


        public string MyForceBandName {
            get {
                // Returns "none" when no name has been saved.
                return _playerPrefsAdapter.GetString(_kName, _kDefaultValue);
            }
            set {
                _playerPrefsAdapter.SetString(_kName, value);
                // Raised after the write, so handlers that read MyForceBandName see the new value.
                SendForceBandNameUpdatedEvent(value);
            }
        }


        public string MyForceBandNickName {
            get {
                // Returns an empty string when no nickname has been saved.
                return _playerPrefsAdapter.GetString(_kNicknameKey, string.Empty);
            }
            set {
                _playerPrefsAdapter.SetString(_kNicknameKey, value);
                SendForceBandNickNameUpdatedEvent(value);
            }
        }


        public bool HasName {
            get {
                return MyForceBandName != DefaultValue;
            }
        }


        public bool HasNickName {
            get {
                return MyForceBandNickName != string.Empty;
            }
        }


        public MyForceBandNamePrefManager() {
            _playerPrefsAdapter = new PlayerPrefsAdapter();
        }


        private void SendForceBandNameUpdatedEvent(string name) {
            if (ForceBandNameUpdated != null) {
                ForceBandNameUpdated(this, new ForceBandNameUpdatedEventArgs(name));
            }
        }


        private void SendForceBandNickNameUpdatedEvent(string nickName) {
            if (ForceBandNickNameUpdated != null) {
                ForceBandNickNameUpdated(this, new ForceBandNameUpdatedEventArgs(nickName));
            }
        }


        /// <summary>
        /// Both setters run, so listeners get a name event carrying "none" and a nickname event
        /// carrying an empty string.
        /// </summary>
        public void ForgetForceBand() {
            MyForceBandName = DefaultValue;
            MyForceBandNickName = string.Empty;
        }

    }

}
