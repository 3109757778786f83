/*
 * Creates the firmware up-to-date condition from the firmware updater singleton, the
 * inspector-assigned firmware check component and a reverse flag.
 */
using ConditionsV2;
using UnityEngine;
using Connection;
using Connection.Behaviours;

namespace Scripts.AppFlow.Behaviours
{
    public class ForceBandFirmwareUpToDateConditionBehaviour : AbstractActiveConditionBehaviour<Conditions.ForceBandFirmwareUpToDateCondition>
    {
        [SerializeField]
        private CheckForceBandFirmwareBehaviour _checkFirmwareBehaviour;

        [SerializeField]
        private bool _reverseCondition;
        
        protected override IActiveCondition GetCondition()
        {
            // Looked up on every call rather than cached, so the updater singleton must exist at
            // the moment the condition is built.
            var firmwareUpdater = SingletonBehaviour<ForceBandFirmwareUpdaterBehaviour>.Instance;

            return new Conditions.ForceBandFirmwareUpToDateCondition(firmwareUpdater, _checkFirmwareBehaviour, _reverseCondition);
        }
    }
}
