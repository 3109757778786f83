using System;

namespace Scripts.RateMeDialog
{
    /// <summary>
    /// Number of app launches, compared with IRateMeDialogShower.MinimumLaunches.
    /// </summary>
    public interface ILaunchCountProvider
    {
        int LaunchCount { get; }
    }

    /// <summary>
    /// Shows the rating prompt; Declined and Rated report the user's choice.
    /// </summary>
    public interface IRateMeAlertable
    {
        event EventHandler<EventArgs> Declined;
        event EventHandler<EventArgs> Rated;

        void Alert();
    }

    /// <summary>
    /// Saved choices, so the prompt is not shown again after a rating or refusal.
    /// </summary>
    public interface IRateMeDetailsProvider
    {
        bool HasDeclined { get; set; }
        bool HasRated { get; set; }
    }

    /// <summary>
    /// An interface for presenting the dialog.
    /// </summary>
    public interface IRateMeDialogShower
    {
        /// <summary>
        /// Write-only launch threshold that Evaluate checks against the launch count.
        /// </summary>
        int MinimumLaunches { set; }

        /// <summary>
        /// Checks the conditions and shows the dialog if they are met.
        /// </summary>
        void Evaluate();
    }

    public interface IShowable
    {
        void Show();
    }

    /// <summary>
    /// Since strings must be serialized, keys are stored.
    /// </summary>
    [Serializable]
    public struct RateMeDialogStringKeyStructure
    {
        /// <summary>
        /// Each field is a localisation term key, not display text.
        /// </summary>
        public string TitleKey;
        public string MessageKey;
        public string NoButtonKey;
        public string YesButtonKey;
        public string RemindButtonKey;
    }
}
