using UnityEngine;

namespace SubtreePlugins.Presentation.Presentation
{
    using System;

    using ModulePresentationV2;

    /// <summary>
    /// Raises Backgrounded on both pause and resume, because pauseStatus is ignored.
    /// </summary>
    public class BackgroundedMonitorBehaviour : AbstractBackgroundedMonitorBehaviour
    {
        void OnApplicationPause(bool pauseStatus)
        {
            OnBackgrounded(System.EventArgs.Empty);
        }
    }
}
