/*
 * Stops the screen from dimming or sleeping once this component's Awake runs.
 */
using UnityEngine;

namespace Utilities
{
    public class PreventMobileScreenSleepBehaviour : MonoBehaviour
    {
        private void Awake()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }
}
