/*
 * Wraps an alertable so that its answers are stored. A Rated event sets HasRated and a Declined
 * event sets HasDeclined on the details provider, and Show raises the alert only while neither
 * flag is set.
 */
using System;

namespace Scripts.RateMeDialog
{
    public class AndroidRateMeDialogShowable : IShowable
    {
        private IRateMeAlertable _alertable;
        private IRateMeDetailsProvider _detailsProvider;
        
        public AndroidRateMeDialogShowable(IRateMeAlertable alertable, IRateMeDetailsProvider detailsProvider)
        {
            _alertable = alertable;
            _detailsProvider = detailsProvider;

            // Subscribing in the constructor records answers from the moment the object exists,
            // before any call to Show.
            _alertable.Declined += Alertable_Declined;
            _alertable.Rated += Alertable_Rated;
        }

        private void Alertable_Rated(object sender, EventArgs e)
        {
            _detailsProvider.HasRated = true;
        }

        private void Alertable_Declined(object sender, EventArgs e)
        {
            _detailsProvider.HasDeclined = true;
        }

        public void Show()
        {
            if (!_detailsProvider.HasDeclined && !_detailsProvider.HasRated)
            {
                _alertable.Alert();
            }
        }
    }
}
