/*
 * Reports whether the force awareness tutorial is complete by reading a stored boolean flag, where
 * a missing key means not complete.
 */
using Settings;

namespace Scripts.Settings.Persistence
{
    public class HasSeenForceAwarenessTutorialCondition : ConditionsV2.AbstractCondition {
        private const string kHasCompletedForceAwareness = "HasCompletedForceAwareness";
        private PlayerPrefsAdapter _playerPrefsAdapter;

        /// <summary>
        /// Created the first time IsMet is read and reused after that.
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
                // The flag counts as set only when its stored integer is above zero, so 1 is
                // complete and 0 or no key is not.
                return PlayerPrefsAdapter.GetBool(kHasCompletedForceAwareness, false);
            }
        }


        protected override void CleanupConditions() {
            
        }

    }

}
