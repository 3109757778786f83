/*
 * Action that stores _valueToSet as a bool under a key supplied by the blackboard, through a
 * PlayerPrefsAdapter, and ends successfully immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Settings;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks")]
    public class SetPlayerPrefBoolActionTask : ActionTask
    {

        [ParadoxNotion.Design.RequiredField]
        public BBParameter<string> _playerPrefKey;

        [ParadoxNotion.Design.RequiredField]
        public bool _valueToSet;

        private PlayerPrefsAdapter _playerPrefsAdapter;
        /// <summary>
        /// Creates the adapter on first use and reuses it on later executions of this task
        /// instance.
        /// </summary>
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

        protected override void OnExecute()
        {
            base.OnExecute();
            // The key is read from the blackboard on each run, so one task can write different
            // keys.
            PlayerPrefsAdapter.SetBool(_playerPrefKey.value, _valueToSet);
            EndAction(true);
        }
    }
}
