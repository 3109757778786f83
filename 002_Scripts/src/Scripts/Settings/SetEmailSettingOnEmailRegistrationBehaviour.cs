/*
 * Writes the email address from each completed registration into the email settings storage under
 * its default key. The handler is subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;

namespace Scripts.Settings
{
	public class SetEmailSettingOnEmailRegistrationBehaviour : MonoBehaviour
	{
		[Attributes.Require, SerializeField]
		private EmailAddressSettingStorageBehaviour _settingsStorage;

		[Attributes.Require, SerializeField]
		private Email.RegisterEmailAddressBehaviour _registerEmailBehaviour;

		private void Awake()
		{
			_registerEmailBehaviour.EmailRegistrationCompleted += RegisterEmailBehaviour_EmailRegistrationCompleted;
		}

		private void RegisterEmailBehaviour_EmailRegistrationCompleted(object sender, Email.EmailRegistrationEventArgs e)
		{
			_settingsStorage.SetString(_settingsStorage.DefaultKey, e.EmailAddress);
		}

		private void OnDestroy()
		{
			// Unity's overloaded null check is false for a destroyed component, so unsubscribing
			// is skipped when the registration behaviour is torn down first.
			if (_registerEmailBehaviour != null)
			{
				_registerEmailBehaviour.EmailRegistrationCompleted -= RegisterEmailBehaviour_EmailRegistrationCompleted;
			}
		}
	}
}
