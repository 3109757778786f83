/*
 * Shows firmware update progress in a UI text field. Awake subscribes to progress and completion
 * events through the lazily resolved updater. Progress events write the reported value as text,
 * and completion writes 100. OnDestroy detaches through the cached field, so it never triggers a
 * singleton lookup.
 */
using Attributes;
using Connection.Behaviours;
using System;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#pragma warning disable 0067

namespace Scripts.Connection.Behaviours
{
    /// <summary>
    /// Updates a text field with firmware progress item.
    /// </summary>
    public class UpdateProgressValueOnFirmwareBehaviour : MonoBehaviour
    {
        Firmware.IFirmwareUpdater _firmwareUpdateBehaviour;

        [SerializeField, Require]
        private Text _textField;

        /// <summary>
        /// Resolves ForceBandFirmwareUpdaterBehaviour.Instance on first access and caches it; Awake
        /// makes that first access.
        /// </summary>
        private Firmware.IFirmwareUpdater FirmwareUpdater
        {
            get
            {
                if(_firmwareUpdateBehaviour == null)
                {
                    _firmwareUpdateBehaviour = ForceBandFirmwareUpdaterBehaviour.Instance;
                }
                return _firmwareUpdateBehaviour;
            }
        }

        private void Awake()
        {
            FirmwareUpdater.FirmwareUpdateProgressChanged += ForcebandFirmwareUpdateBehaviour_FirmwareUpdateProgressChanged;
            FirmwareUpdater.FirmwareUpdateComplete += ForcebandFirmwareUpdateBehaviour_FirmwareUpdateComplete;
        }

        private void OnDestroy()
        {
            if(_firmwareUpdateBehaviour != null)
            {
                _firmwareUpdateBehaviour.FirmwareUpdateProgressChanged -= ForcebandFirmwareUpdateBehaviour_FirmwareUpdateProgressChanged;
                _firmwareUpdateBehaviour.FirmwareUpdateComplete -= ForcebandFirmwareUpdateBehaviour_FirmwareUpdateComplete;
            }
        }

        private void ForcebandFirmwareUpdateBehaviour_FirmwareUpdateComplete(object sender, EventArgs e)
        {
            // Completion always shows 100, whatever the last progress value was.
            _textField.text = "100";
        }

        private void ForcebandFirmwareUpdateBehaviour_FirmwareUpdateProgressChanged(object sender, Firmware.FirmwareUpdateProgressChangedEventArgs e)
        {
            // The value is shown as it is, with no percent sign or rounding added here.
            _textField.text = e.newProgress.ToString();
        }
    }
}
