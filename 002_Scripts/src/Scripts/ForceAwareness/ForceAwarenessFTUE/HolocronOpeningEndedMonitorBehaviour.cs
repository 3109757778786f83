/*
 * Sets the named blackboard value to true whenever the serialized holocron opening module factory
 * raises Ended; nothing here sets it back to false. The handler is added in Awake and removed in
 * OnDestroy.
 */
using ModulePresentationV2;
using UI;
using UnityEngine;

/// <summary>
/// This script is meant to check the holocron opening module factory is ended
/// </summary>

namespace Scripts.ForceAwareness.ForceAwarenessFTUE { 
    public class HolocronOpeningEndedMonitorBehaviour : AbstractMonitorBehaviour
    {
        [Attributes.Require][SerializeField] HolocronOpeningModuleFactoryBehaviour _holocronOpeningMonitor;
        [SerializeField] [Attributes.Require] NodeCanvas.Framework.Blackboard _blackboard;
        [SerializeField] [Attributes.Require] string _blackboardValueName;

        void Awake()
        {
            _holocronOpeningMonitor.Ended += _holocronOpeningMonitor_Ended;
        }

        private void _holocronOpeningMonitor_Ended(object sender, ModuleFactoryEndedEventArgs e)
        {
            _blackboard.SetValue(_blackboardValueName, true);
        }

        /// <summary>
        /// Removing the handler keeps the factory from calling into a destroyed monitor.
        /// </summary>
        private void OnDestroy()
        {
            _holocronOpeningMonitor.Ended -= _holocronOpeningMonitor_Ended;
        }
    }
}
