/*
 * Binds a UI toggle to the stored touch-drive setting: Awake loads the stored value into the
 * toggle, and SetVirtualDriveSetting writes the toggle's state back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SetTouchDrivingSettingBehaviour : MonoBehaviour
    {
        [SerializeField] Toggle _virtualDriveSettingToggle;

        TouchDrivePersistence _touchDrivePersistence;

        void Awake()
        {
            _touchDrivePersistence = new TouchDrivePersistence(new PlayerPrefsAdapter());
            // RefreshCheckBox reads the persistence object, so this call must come after it is
            // created.
            RefreshCheckBox();
        }

        public void SetVirtualDriveSetting()
        {
            _touchDrivePersistence.IsTouchDriveEnabled = _virtualDriveSettingToggle.isOn;
        }

        public void RefreshCheckBox()
        {
            _virtualDriveSettingToggle.isOn = _touchDrivePersistence.IsTouchDriveEnabled;
        }
    }
}
