/*
 * Asks the combat training adapter for the current weapon each time the assigned monitor reports.
 * The handler is attached in Awake and detached in OnDestroy. The adapter singleton is looked up
 * on the first report and then cached.
 */
using ModulePresentationV2;
using UnityEngine;
using System;

namespace CombatTraining
{
    public class RequestCurrentWeaponOnMonitorReportedBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private AbstractMonitorBehaviour _monitor;

        Connection.ICombatTrainingAdapter _combatTrainingAdapter;

        private Connection.ICombatTrainingAdapter CombatTrainingAdapter
        {
            get
            {
                if (_combatTrainingAdapter == null)
                {
                    // Resolved here rather than in Awake, so the singleton only needs to exist by
                    // the time the monitor first reports.
                    _combatTrainingAdapter = SingletonBehaviour<Connection.Behaviours.ForceBandCombatTrainingAdapterBehaviour>.Instance;
                }
                return _combatTrainingAdapter;
            }
        }

        private void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }


        private void Monitor_Reported(object sender, EventArgs e)
        {
            CombatTrainingAdapter.RequestCurrentWeapon();
        }

        private void OnDestroy()
        {
            if (null != _monitor)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
