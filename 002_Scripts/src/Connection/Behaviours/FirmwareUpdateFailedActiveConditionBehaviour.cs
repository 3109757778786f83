using UnityEngine;
using ConditionsV2;
namespace Connection.Behaviours
{
    /// <summary>
    /// Active condition behaviour that holds the FirmwareUpdateFailedActiveCondition
    /// </summary>
    public class FirmwareUpdateFailedActiveConditionBehaviour : AbstractActiveConditionBehaviour<FirmwareUpdateFailedActiveCondition>
    {
        /// <summary>
        /// Gets the firmware updater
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
        /// Gets the active condition
        /// </summary>
        protected override IActiveCondition GetCondition()
        {
            return new FirmwareUpdateFailedActiveCondition(FirmwareUpdater,ConditionableThreadMode.MAIN_THREAD);
        }
    }
}
