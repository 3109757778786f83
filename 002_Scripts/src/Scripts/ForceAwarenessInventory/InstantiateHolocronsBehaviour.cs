/*
 * Runs the holocron-opening loop. Start subscribes to the static open and dismiss events and to
 * the card getter, then requests a card. A found card replaces the current holocron instance and
 * injects its dependencies, and opening it shows the card dialog. Dismissing the dialog leads to
 * the celebration screen, the next card or the end-of-module report, and a failed request also
 * ends the module. CardGetter and SetCardInfoModalDialogPrefab must both be supplied before Start,
 * which uses them without null checks.
 */
using Connection.Behaviours;
using ForceAwareness;
using Scripts.SoundEffects;
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.ForceAwarenessInventory
{
    using ForceAwareness;

    public class InstantiateHolocronsBehaviour : MonoBehaviour
    {
        private List<int> _unopenedCardDefIDs;

        [SerializeField]
        private TransitionStarterControlerBehaviour _transitionControl;

        [SerializeField]
        private BankedAudioSourceBehaviour _openingSound;

        [SerializeField]
        private BankedAudioSourceBehaviour _rotatingSound;

        [SerializeField]
        private ForceBandRotationStreamingAdapterBehaviour _streamingAdapter;

        [SerializeField]
        private ForceBandAccelerationStreamingAdapterBehaviour _accelerationAdapter;

        [SerializeField]
        private string _nextScene;

        [SerializeField]
        private Assets.Scripts.UI.MonitorReportedBehaviour _endModuleReporter;

        [SerializeField]
        private Assets.Scripts.UI.MonitorReportedBehaviour _closeForCelebrationScreenReporter;

        [SerializeField]
        private HolocronCubeDependancyInjector _holocronPrefab;

        [SerializeField, Attributes.Require]
        private global::Settings.HasSeenHolocronCelebrationScreenStorageBehaviour _hasSeenCelebrationScreenStorage;

        private HolocronCubeDependancyInjector _holocron;

        private CardInfoModalDialogBehaviour _cardInfoModalDialog;
        private IGetCards _cardGetter;

        /// <summary>
        /// Holds the card definition from the last FoundCard event, which is passed to the holocron
        /// and the dialog.
        /// </summary>
        private StaticData.ForceAwarenessCardDefinition _cardDefID;

        private CardInventorySingletonBehaviour _cardInventory;

        /// <summary>
        /// When false, dismissing a card ends the module instead of fetching another.
        /// </summary>
        [SerializeField]

        public bool shouldRequestCardAfterCardDismissed = true;

        public IGetCards CardGetter
        {
            private get { return _cardGetter; }
            set { _cardGetter = value; }
        }

        private CardInventorySingletonBehaviour CardInventory
        {
            get
            {
                // The inventory is resolved lazily from the singleton on first use.
                if (_cardInventory == null)
                {
                    _cardInventory = CardInventorySingletonBehaviour.Instance;
                }
                return _cardInventory;
            }
        }

        private void Start()
        {
            HolocronCubeBehaviour.HolocronCubeOpened += HolocronCubeBehaviour_HolocronCubeOpened;
            CardInfoModalDialogBehaviour.CardDismissed += CardInfoModalDialogBehaviour_CardDismissed;
            _cardGetter.FailedToGetCard += CardGetter_FailedToGetCard;
            _cardGetter.FoundCard += CardGetter_FoundCard;

            RequestNextCard();
        }

        public void SetCardInfoModalDialogPrefab(CardInfoModalDialogBehaviour cardInfoModalDialog)
        {
            _cardInfoModalDialog = cardInfoModalDialog;
            // Touch control on the dialog stays off while this behaviour lives and is turned back
            // on in OnDestroy.
            _cardInfoModalDialog.SetTouchControlEnabled(false);
        }

        private void HolocronCubeBehaviour_HolocronCubeOpened(object sender, HolocronCubeOpenEventArgs e)
        {
            if (!_cardInfoModalDialog.IsShowing)
            {
                _cardInfoModalDialog.DisplayCardInfo(_cardDefID);
            }

            // Back navigation is set to None while a card is shown and back to MainMenu after it
            // is dismissed.
            _transitionControl.BackButtonDirection = FlowControlBehaviour.FlowDirection.None;
        }

        private void CardInfoModalDialogBehaviour_CardDismissed(object sender, System.EventArgs e)
        {
            if (_cardGetter != null)
            {
                // The celebration screen takes precedence: it plays only if it has not been seen
                // and the user owns and has opened every holocron.
                bool playingCelebrationScreen = !_hasSeenCelebrationScreenStorage.HasSeenHolocronCelebrationScreen && global::ForceAwareness.CardInventorySingletonBehaviour.Instance.DoesUserOwnAndHasOpenedAllHolocrons();

                if (playingCelebrationScreen)
                {
                    _closeForCelebrationScreenReporter.Report();
                }
                else if (shouldRequestCardAfterCardDismissed)
                {
                    RequestNextCard();
                }
                else
                {
                    _endModuleReporter.Report();
                }

                _transitionControl.BackButtonDirection = FlowControlBehaviour.FlowDirection.MainMenu;
            }
        }

        public void RequestNextCard()
        {
            // The request is skipped while the dialog is showing.
            if (!_cardInfoModalDialog.IsShowing)
            {
                _cardGetter.RequestCard();
            }
        }

        private void CardGetter_FailedToGetCard(object sender, GetCardFailureEventArgs e)
        {
            _endModuleReporter.Report();
        }

        private void CardGetter_FoundCard(object sender, FoundCardEventArgs e)
        {
            // Only the latest found card is kept; a second FoundCard replaces the holocron built
            // for the first.
            _cardDefID = e.Card;
            MakeHolocron();
        }

        private void MakeHolocron()
        {
            // Unity's overloaded null check also treats an already destroyed instance as absent.
            if (_holocron)
            {
                Destroy(_holocron.gameObject);
            }

            _holocron = (HolocronCubeDependancyInjector)Instantiate(_holocronPrefab, Vector3.zero, Quaternion.identity);

            // CardGetter is passed on, so the holocron receives the same card getter this
            // behaviour listens to.
            _holocron.InjectDependencies(_openingSound, _rotatingSound, _streamingAdapter, _accelerationAdapter, _cardDefID, _cardInfoModalDialog, CardGetter);
        }

        private void OnDestroy()
        {
            _cardInfoModalDialog.SetTouchControlEnabled(true);
            // The static events outlive this object, so they must be unsubscribed here.
            HolocronCubeBehaviour.HolocronCubeOpened -= HolocronCubeBehaviour_HolocronCubeOpened;
            CardInfoModalDialogBehaviour.CardDismissed -= CardInfoModalDialogBehaviour_CardDismissed;
            if (_cardGetter != null)
            {
                _cardGetter.FoundCard -= CardGetter_FoundCard;
                _cardGetter.FailedToGetCard -= CardGetter_FailedToGetCard;
            }

            if (_holocron != null)
            {
                Destroy(_holocron.gameObject);
            }
        }
    }
}
