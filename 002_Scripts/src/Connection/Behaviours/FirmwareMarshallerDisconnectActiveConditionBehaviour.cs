using UnityEngine;
using ConditionsV2;

namespace Connection.Behaviours
{
    /// <summary>
    /// Active condition behaviour that returns  a FirmwareMarshallerDisconnectActiveCondition 
    /// </summary>
    public class FirmwareMarshallerDisconnectActiveConditionBehaviour : AbstractActiveConditionBehaviour<FirmwareMarshallerDisconnectActiveCondition>
    {
        /// <summary>
        /// The FirmwareUpdateConnectionMarshallerBehaviour that holds the FirmwareUpdateConnectionMarshallerBehaviour
        /// </summary>
        [Attributes.Require]
        [SerializeField]
        private FirmwareUpdateConnectionMarshallerBehaviour _firmwareUpdateMarshaller;

        /// <summary>
        /// Gets the condition object
        /// </summary>
        protected override IActiveCondition GetCondition()
        {
            // The marshaller is logged so that an unassigned reference shows up in the log when
            // the condition is requested.
            Debug.Log("FirmwareMarshallerDisconnectActiveConditionBehaviour + Getting condition, marshaller: " + _firmwareUpdateMarshaller);
            // A new condition is built on every call, bound to the serialized marshaller and
            // created with ConditionableThreadMode.MAIN_THREAD.
            return new FirmwareMarshallerDisconnectActiveCondition(_firmwareUpdateMarshaller, ConditionableThreadMode.MAIN_THREAD);
        }
    }
}
