/*
 * Shows holocron opening modules and wires each shown view. OnShow records the view, picks the
 * transition flow override from the back-button flag, and hands the card provider, the
 * request-after-dismiss flag and the modal dialog to the view's holocron instantiator. OnDismissed
 * clears the recorded view, which gates RequestNextCard, so at most one view is tracked at a time.
 */
using Attributes;
using ForceAwareness;
using ModulePresentationV2;
using Scripts.ForceAwarenessInventory;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A module factory for showing holocron opening modules.
    /// </summary>
    public class HolocronOpeningModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<HolocronOpeningModuleBehaviour>
    {
        [SerializeField]
        [Require]
        private BandToAppHolocronTransferBehaviour _cardProvider;

        [Require]
        [SerializeField]
        private CardInfoModalDialogBehaviour _cardInfoModalDialog;

        [Require]
        [SerializeField]
        private bool _shouldRequestCardAfterCardDismissed = true;

        [SerializeField]
        private bool _shouldShowBackButtons;
        /// <summary>
        /// Left set after dismissal; RequestNextCard checks the view field instead of this one.
        /// </summary>
        private InstantiateHolocronsBehaviour _instantiator;
        private HolocronOpeningModuleBehaviour _thisViewInstance;

        /// <summary>
        /// Does nothing unless a view shown by this factory is up: OnShow keeps it and OnDismissed
        /// lets it go.
        /// </summary>
        public void RequestNextCard()
        {
            if (_thisViewInstance != null)
            {
                _instantiator.RequestNextCard();
            }
        }

        protected override void OnShow(HolocronOpeningModuleBehaviour viewInstance)
        {           
            _thisViewInstance = viewInstance;
            _instantiator = viewInstance.HolocronInstantiator;

            // With back buttons the transition is directed to the main menu; without them no flow
            // direction is given.
            if (_shouldShowBackButtons)
            {
                viewInstance.TransitionController.FlowDirectionInjectionOverride =
                    FlowControlBehaviour.FlowDirection.MainMenu;
            }
            else
            {
                viewInstance.TransitionController.FlowDirectionInjectionOverride =
                    FlowControlBehaviour.FlowDirection.None;
            }

            // The instantiator receives its card source, dismissal behaviour and dialog prefab on
            // each show, so a view reused from an earlier show gets this factory's current
            // settings.
            viewInstance.HolocronInstantiator.CardGetter = _cardProvider;
            viewInstance.HolocronInstantiator.shouldRequestCardAfterCardDismissed =
                _shouldRequestCardAfterCardDismissed;
            viewInstance.HolocronInstantiator.SetCardInfoModalDialogPrefab(_cardInfoModalDialog);
        }

        protected override void OnDismissed(HolocronOpeningModuleBehaviour viewInstance)
        {
            _thisViewInstance = null;
        }
    }
}
