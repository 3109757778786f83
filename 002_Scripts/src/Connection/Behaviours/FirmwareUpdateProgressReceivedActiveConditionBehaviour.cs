using UnityEngine;
using ConditionsV2;
namespace Connection.Behaviours
{
    /// <summary>
    /// Concrete behaviour that holds and returns FirmwareUpdateProgressReceivedActiveCondition 
    /// </summary>
    public class FirmwareUpdateProgressReceivedActiveConditionBehaviour : AbstractActiveConditionBehaviour<FirmwareUpdateProgressReceivedActiveCondition>
    {

        /// <summary>
        /// Gets the firmware updater object
        /// </summary>
        /// <value>The firmware updater.</value>
        private Firmware.IFirmwareUpdater FirmwareUpdater
        {
            get
            {
                return ForceBandFirmwareUpdaterBehaviour.Instance;
            }
        }

        /// <summary>
        /// Gets a new active condition
        /// </summary>
        protected override IActiveCondition GetCondition()
        {
            return new FirmwareUpdateProgressReceivedActiveCondition(FirmwareUpdater, ConditionableThreadMode.MAIN_THREAD);
        }
    }
}
