/*
 * When the monitor reports, stores the inspector-set unlocked flag (true by default) for one main
 * menu item through a MainMenuStatusStorageAdapter. The handler is attached in Awake and detached
 * in OnDestroy, and every report writes the same value again.
 */
using ModulePresentationV2;
using Attributes;
using UnityEngine;

namespace Settings
{
    public class SetMainMenuItemLockStatusOnMonitorReportedBehaviour : MonoBehaviour
    {
        [SerializeField, Require] AbstractMonitorBehaviour _monitor;
        [SerializeField, Require]public MainMenuItemMask _menuItem;
        [SerializeField] bool _isUnlocked = true;
        MainMenuStatusStorageAdapter _unlock = new MainMenuStatusStorageAdapter();

        void Start()
        {
        }

        void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        void Monitor_Reported(object sender, System.EventArgs e)
        {
            _unlock.SetUnlocked(_menuItem, _isUnlocked);
        }

        void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
