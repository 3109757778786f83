/*
 * Singleton holding one plain flag, false by default, that other components set and read.
 */
using UnityEngine;

namespace AppFlow
{
    public class RateTheAppPromptShownThisLaunchSingletonBehaviour : SingletonBehaviour<RateTheAppPromptShownThisLaunchSingletonBehaviour>
    {
        public bool PromptShownThisAppLaunch { get; set; }
        
    }
}
