/*
 * Hides every module factory in its list when the monitor reports. It subscribes in Awake and
 * unsubscribes in OnDestroy, skipping that step if the monitor is already gone.
 */
using System;
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace UI
{
    public class HideModulesOnMonitorReportedBehaviour : MonoBehaviour
    {
        [Require]
        [SerializeField]
        private AbstractMonitorBehaviour _monitor;

        [SerializeField]
        private AbstractModuleFactoryBehaviour[] _moduleFactories;

        private void Awake()
        {
            _monitor.Reported += monitor_Reported;
        }

        private void monitor_Reported(object sender, EventArgs e)
        {
            foreach (var moduleFactory in _moduleFactories)
            {
                // Empty slots in the inspector array are allowed and skipped.
                if (moduleFactory != null)
                {
                    moduleFactory.Hide();
                }
            }
        }

        private void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= monitor_Reported;
            }
        }
    }
}
