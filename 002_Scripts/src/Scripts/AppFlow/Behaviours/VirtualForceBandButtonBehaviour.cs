/*
 * Each frame, while touch drive is enabled in persisted settings, keeps a button interactable only
 * while the showing condition is met.
 */
using ModulePresentationV2;
using Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.AppFlow.Behaviours
{
    public class VirtualForceBandButtonBehaviour : MonoBehaviour
    {
        public Button button;

        public ModulePresentationShowingConditionBehaviour showing;

        private TouchDrivePersistence _touchDrivePersistence;

        private void Awake()
        {
            _touchDrivePersistence = new TouchDrivePersistence(new PlayerPrefsAdapter());
        }

        private void Update()
        {
            // While touch drive is off, the button keeps whatever interactable state it last had.
            if (_touchDrivePersistence.IsTouchDriveEnabled)
            {
                button.interactable = showing.IsMet;
            }
        }
    }
}
