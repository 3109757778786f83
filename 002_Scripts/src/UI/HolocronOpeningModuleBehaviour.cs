using Attributes;
using ForceAwareness;
using ModulePresentationV2;
using Scripts.ForceAwarenessInventory;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Defines the monitor to be used by the holocron opening module factory.
    /// </summary>
    public class HolocronOpeningModuleBehaviour : AbstractModuleBehaviour<HolocronOpeningModuleBehaviour>
    {
        [SerializeField]
        [Require]
        private InstantiateHolocronsBehaviour _holocronInstantiator;

        [Require]
        [SerializeField]
        private TransitionStarterControlerBehaviour _transitionController;

        /// <summary>
        /// Gets or sets the card provider for the holocron opening module behaviour.
        /// </summary>
        public BandToAppHolocronTransferBehaviour CardProvider { get; set; }

        /// <summary>
        /// Gets the holocron instantiator reference.
        /// </summary>
        public InstantiateHolocronsBehaviour HolocronInstantiator { get { return _holocronInstantiator; } }

        public TransitionStarterControlerBehaviour TransitionController { get { return _transitionController; } }
    }
}
