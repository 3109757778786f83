/*
 * Reports as a monitor whenever the video player manager raises a playing-state change with
 * IsPlaying false; changes to playing are ignored. It subscribes in Awake, so the manager must be
 * assigned by then, and OnDestroy unsubscribes from the same reference.
 */
using System;
using UnityEngine;

using ModulePresentationV2;
using Video.Player;
using Video;

namespace Scripts.Video
{
    public class ReportOnVideoFinishedBehaviour : AbstractMonitorBehaviour
    {
        [SerializeField]
        private VideoPlayerManagerBehaviour _videoPlayerManager;

        void Awake()
        {
            _videoPlayerManager.OnPlayingStateChanged += VideoPlayerManager_OnPlayingStateChanged;
        }

        private void VideoPlayerManager_OnPlayingStateChanged(object sender, PlayingStateChangedEvent e)
        {
            if (e.IsPlaying == false)
            {
                OnReported(EventArgs.Empty);
            }
        }

        void OnDestroy()
        {
            _videoPlayerManager.OnPlayingStateChanged -= VideoPlayerManager_OnPlayingStateChanged;
        }
    }
}
