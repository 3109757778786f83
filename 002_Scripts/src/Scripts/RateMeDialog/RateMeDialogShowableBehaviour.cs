/*
 * Shows the rate dialog by activating its object, and marks the prompt as shown for this launch.
 */
using AppFlow;

namespace Scripts.RateMeDialog
{
    public class RateMeDialogShowableBehaviour : UnityEngine.MonoBehaviour, IShowable
    {
        public void Show()
        {
            gameObject.SetActive(true);
            SingletonBehaviour<RateTheAppPromptShownThisLaunchSingletonBehaviour>.Instance.PromptShownThisAppLaunch = true;
        }
    }
}
