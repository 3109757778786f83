/*
 * Evaluates the condition each time the firmware update marshaller reports a disconnect, and
 * detaches from the marshaller in CleanupConditions.
 */
using ConditionsV2;
using System;
using UnityEngine;

#pragma warning disable 0067

namespace Connection
{
    public class FirmwareMarshallerDisconnectActiveCondition : AbstractActiveCondition
    {
        private IFirmwareUpdateConnectionMarshaller _firmwareMarshaller;

        public FirmwareMarshallerDisconnectActiveCondition(IFirmwareUpdateConnectionMarshaller firmwareMarshaller, int resolutionCode = 0) : base(resolutionCode)
        {
            // The marshaller is logged before use; a null argument is still logged and then fails
            // at the subscription below.
            Debug.Log("FirmwareMarshallerDisconnectActiveCondition + Constructor, firmware marshaller: " + firmwareMarshaller);
            _firmwareMarshaller = firmwareMarshaller;
            _firmwareMarshaller.DisconnectOccurred += FirmwareMarshaller_DisconnectOccurred;
        }

        private void FirmwareMarshaller_DisconnectOccurred(object sender, EventArgs e)
        {
            // There is no filtering: every reported disconnect starts a new evaluation.
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if(_firmwareMarshaller != null)
            {
                _firmwareMarshaller.DisconnectOccurred -= FirmwareMarshaller_DisconnectOccurred;
            }
        }
    }
}
