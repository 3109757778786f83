/*
 * Shows the firmware version reported by the info provider in a UI text, formatted through a
 * localized template. It subscribes in Awake and unsubscribes in OnDestroy, so the label refreshes
 * every time the provider raises its event while this object exists.
 */
using Connection;
using Connection.Behaviours;
using Attributes;
using Localization;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class SetTextLabelWithReceivedFirmwareVersionBehaviour : MonoBehaviour
    {
        [SerializeField, Require]
        ForceBandInfoProviderBehaviour _infoProvider;

        [SerializeField, Require]
        Text _label;

        /// <summary>
        /// _key is looked up as a localization key, and the result is used as a format string with
        /// the version in {0}.
        /// </summary>
        [SerializeField, Require]
        string _key = "{0}";

        void Awake()
        {
            _infoProvider.FirmwareVersionReceived +=
                InfoProvider_FirmwareVersionReceived;
        }

        void InfoProvider_FirmwareVersionReceived(
            object sender,
            FirmwareVersionReceivedEventArgs e)
        {
            _label.text = string.Format(
                LocalizationUtility.GetLocalizedString(_key),
                e.FirmwareVersion);
        }

        void OnDestroy()
        {
            // The provider may be destroyed first during teardown, and Unity's null comparison
            // then reports it as null.
            if( _infoProvider != null )
            {
                _infoProvider.FirmwareVersionReceived -=
                    InfoProvider_FirmwareVersionReceived;
            }
        }
    }
}
