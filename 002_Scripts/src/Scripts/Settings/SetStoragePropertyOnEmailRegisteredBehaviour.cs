/*
 * Writes true under the settings storage's default key once an email registration reports success.
 * It subscribes to the registration component's completion event in Awake and unsubscribes in
 * OnDestroy; any result other than Success leaves storage untouched.
 */
using Attributes;
using Email;
using UnityEngine;

namespace Scripts.Settings
{
    public class SetStoragePropertyOnEmailRegisteredBehaviour : MonoBehaviour
    {
        [SerializeField, Require] RegisterEmailAddressBehaviour _registerEmailAddresssBehaviour;
        [SerializeField, Require] global::Settings.AbstractSettingsStorageBehaviour _settingsStorageBehaviour;

        void Awake()
        {
            _registerEmailAddresssBehaviour.EmailRegistrationCompleted += RegisterEmailAddresssBehaviour_EmailRegistrationCompleted;
        }

        void RegisterEmailAddresssBehaviour_EmailRegistrationCompleted(object sender, EmailRegistrationEventArgs e)
        {
            if (e.Result == EmailRegistrationResult.Success)
            {
                _settingsStorageBehaviour.SetBool(_settingsStorageBehaviour.DefaultKey, true);
            }
        }

        void OnDestroy()
        {
            // Unity's overloaded equality treats an already destroyed component as null, so this
            // skips unsubscribing when the registration component was torn down first.
            if (_registerEmailAddresssBehaviour != null)
            {
                _registerEmailAddresssBehaviour.EmailRegistrationCompleted -= RegisterEmailAddresssBehaviour_EmailRegistrationCompleted;
            }
        }
    }
}
