/*
 * Gates and drives the rate prompt. Evaluate checks the stored declined and rated flags and the
 * per-launch shown flag, then hands off to a lazily built RateMeDialogShower. That shower applies
 * the launch-count rule and shows the dialog window. The class can also build platform-specific
 * showables from localized string keys, the iOS app id and the prompt spacing.
 */
using Attributes;
using RateMeDialog;
using UnityEngine;

namespace Scripts.RateMeDialog
{
    public class RateMeDialogShowerBehaviour : MonoBehaviour, IRateMeDialogShower
    {
        [SerializeField]
        [Require]
        private LaunchCountProviderBehaviour _launchCountProvider;
        
        [SerializeField]
        [Require]
        private PersistentRateMeDialogDetailsProviderBehaviour _detailsProvider;

        [Require]
        [SerializeField]
        private RateMeDialogStringKeyStructure _iosStringKeys;

        [Require]
        [SerializeField]
        private RateMeDialogStringKeyStructure _androidStringKeys;

        [SerializeField]
        private RateMeDialogShowableBehaviour _rateMeDialogWindow;

        /// <summary>
        /// Built on first use through DialogShower, not in Awake, so setting MinimumLaunches or
        /// calling Evaluate in either order creates it.
        /// </summary>
        private IRateMeDialogShower _dialogShower;

        [Require]
        [SerializeField]
        private string _iosAppId = "some app id";

        [Require]
        [SerializeField]
        private int _minimumLaunchesBeforePrompt = 3;

        [Require]
        [SerializeField]
        private float _minimumHoursBetweenPrompts = 48f;

        private Localizer _localizer = Localizer.DefaultLocalizer;

        private IRateMeDialogShower DialogShower
        {
            get
            {
                if (_dialogShower == null)
                {
                    LazyInitializeShower();
                }

                return _dialogShower;
            }
        }

        /// <summary>
        /// Write-only. Setting it builds the inner shower if needed and replaces the inspector
        /// minimum for that shower.
        /// </summary>
        public int MinimumLaunches
        {
            set
            {
                DialogShower.MinimumLaunches = value;
            }
        }
        
        /// <summary>
        /// The dialog window serves as the showable, and the launch-count component supplies the
        /// count. The inspector minimum is applied at creation, so a later MinimumLaunches set
        /// overrides it.
        /// </summary>
        private void LazyInitializeShower()
        {
            RateMeDialogShowableBehaviour rateMeWindow = _rateMeDialogWindow;
            _dialogShower = new RateMeDialogShower(_launchCountProvider, rateMeWindow);
            _dialogShower.MinimumLaunches = _minimumLaunchesBeforePrompt;
        }

        /// <summary>
        /// Android gets the Android showable. Every other platform, including the editor, gets the
        /// iOS one.
        /// </summary>
        private IShowable GetShowable()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return GetAndroidShowable();
            }
            
            return GetIosShowable();
        }

        /// <summary>
        /// Localizes the Android string keys into an alertable and pairs it with the persistent
        /// details provider, so the user's answer is stored.
        /// </summary>
        private AndroidRateMeDialogShowable GetAndroidShowable()
        {
            return new AndroidRateMeDialogShowable(new AndroidRateMeAlertable
            {
                Title = _localizer.Localize(_androidStringKeys.TitleKey),
                Message = _localizer.Localize(_androidStringKeys.MessageKey),
                NoButtonString = _localizer.Localize(_androidStringKeys.NoButtonKey),
                YesButtonString = _localizer.Localize(_androidStringKeys.YesButtonKey),
                RemindButtonString = _localizer.Localize(_androidStringKeys.RemindButtonKey)
            }, _detailsProvider);
        }

        /// <summary>
        /// The launch count is fixed at 1 here, while the hours between prompts come from the
        /// inspector.
        /// </summary>
        private IosRateMeDialogShowable GetIosShowable()
        {
            return new IosRateMeDialogShowable()
            {
                AppId = _iosAppId,
                Title = _localizer.Localize(_iosStringKeys.TitleKey),
                Message = _localizer.Localize(_iosStringKeys.MessageKey),
                YesButtonString = _localizer.Localize(_iosStringKeys.YesButtonKey),
                NoButtonString = _localizer.Localize(_iosStringKeys.NoButtonKey),
                RemindButtonString = _localizer.Localize(_iosStringKeys.RemindButtonKey),
                MinimumLaunchCount = 1,
                HoursBetweenPrompts = _minimumHoursBetweenPrompts,
            };
        }

        public void Evaluate()
        {
            // All three checks must pass. Once the window is shown it sets the per-launch flag, so
            // further calls during this launch do nothing.
            if (!_detailsProvider.HasDeclined 
                && !_detailsProvider.HasRated 
                && !SingletonBehaviour<global::AppFlow.RateTheAppPromptShownThisLaunchSingletonBehaviour>.Instance.PromptShownThisAppLaunch)
            {
                DialogShower.Evaluate();
            }
        }
    }
}
