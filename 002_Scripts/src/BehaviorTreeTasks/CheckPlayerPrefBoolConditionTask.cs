/*
 * Condition that reads a boolean player preference under the key taken from the blackboard,
 * treating a missing value as false.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Conditions")]
    public class CheckPlayerPrefBoolConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<string> _playerPrefKey;

        private Settings.PlayerPrefsAdapter _playerPrefsAdapter;

        /// <summary>
        /// Creates the adapter on first use and reuses it for every later check.
        /// </summary>
        private Settings.PlayerPrefsAdapter PlayerPrefsAdapter
        {
            get
            {
                if (_playerPrefsAdapter == null)
                {
                    _playerPrefsAdapter = new Settings.PlayerPrefsAdapter();
                }
                return _playerPrefsAdapter;
            }
        }

        protected override bool OnCheck()
        {
            // The key is read from the blackboard on each check, so a changed key takes effect at
            // the next evaluation.
            return PlayerPrefsAdapter.GetBool(_playerPrefKey.value, false);
        }
    }
}
