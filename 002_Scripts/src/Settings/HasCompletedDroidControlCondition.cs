/*
 * Reports whether the droid control tutorial has been completed by reading a stored boolean flag,
 * where a missing key means not completed.
 */
using Scripts.Settings.Persistence;
using Settings;

namespace Settings {
    public class HasCompletedDroidControlCondition : ConditionsV2.AbstractCondition {
        private const string kHasCompletedDroidControl = "HasCompletedDroidControl";
        private PlayerPrefsAdapter _playerPrefsAdapter;

        /// <summary>
        /// Created on the first read of IsMet and reused after that.
        /// </summary>
        private PlayerPrefsAdapter PlayerPrefsAdapter {
            get {
                if (_playerPrefsAdapter == null) {
                    _playerPrefsAdapter = new PlayerPrefsAdapter();
                }
                return _playerPrefsAdapter;
            }
        }

        public override bool IsMet {
            get {
                // Stored integers above zero count as true, so 1 is completed and 0 or no key is
                // not.
                return PlayerPrefsAdapter.GetBool(kHasCompletedDroidControl, false);
            }
        }


        protected override void CleanupConditions() {
            
        }

    }

}
