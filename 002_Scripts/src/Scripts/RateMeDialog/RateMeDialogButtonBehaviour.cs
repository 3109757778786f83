/*
 * Handles the three rate-prompt buttons. Yes records that the user rated and opens the store, and
 * No records a decline. Remind stores nothing, so later evaluations can show the prompt again.
 * Each button can hide the dialog first.
 */
using RateMeDialog;
using Attributes;
using UnityEngine;

namespace Scripts.RateMeDialog
{
    public class RateMeDialogButtonBehaviour : MonoBehaviour
    {
        [Require]
        [SerializeField]
        private PersistentRateMeDialogDetailsProviderBehaviour _detailsProvider;

        [SerializeField]
        [Require]
        private StoreLauncherProviderBehaviour _storeLauncherProvider;
        
        [SerializeField]
        private bool _hideSelfOnButtonPressed = true;

        public void YesButton()
        {
            _detailsProvider.HasRated = true;

            if (_hideSelfOnButtonPressed)
            {
                gameObject.SetActive(false);
            }
            
            // Deactivating the object does not stop this method, so the store still opens after
            // the dialog hides.
            _storeLauncherProvider.LaunchStore();
        }

        public void NoButton()
        {
            _detailsProvider.HasDeclined = true;

            if (_hideSelfOnButtonPressed)
            {
                gameObject.SetActive(false);
            }
        }

        public void RemindButton()
        {
            if (_hideSelfOnButtonPressed)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
