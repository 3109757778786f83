using UnityEngine;

namespace SubtreePlugins.Presentation.Presentation
{
    using System;

    using ModulePresentationV2;

    /// <summary>
    /// Raises Backgrounded when the app pauses and UnBackgrounded when it resumes.
    /// </summary>
    public class BackgroundedMonitorBehaviour : AbstractBackgroundedMonitorBehaviour
    {
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                OnBackgrounded(System.EventArgs.Empty);
            }
            else
            {
                OnUnBackgrounded(System.EventArgs.Empty);
            }
        }
    }
}
