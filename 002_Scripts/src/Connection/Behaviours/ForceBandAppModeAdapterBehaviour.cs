using UnityEngine;
using Connection;
using System;

namespace Connection.Behaviours
{
    /// <summary>
    /// Concrete singleton behaviour that exposes access to IAppModeAdapter. 
    /// </summary>
    public class ForceBandAppModeAdapterBehaviour : SingletonBehaviour<ForceBandAppModeAdapterBehaviour>, IAppModeAdapter, Utilities.ICleanable
    {
        /// <summary>
        /// Holds the connection adapter
        /// </summary>
        private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Holds the AppModeAdapter
        /// </summary>
        private IAppModeAdapter _appModeAdapter;

        /// <summary>
        /// Event raised when the Android volume is changed
        /// </summary>
        public event System.EventHandler<AudioVolumeReceivedEventArgs> AudioVolumeReceived;

        /// <summary>
        /// Event raised when the Android volume is set.
        /// </summary>
        public event System.EventHandler<AudioVolumeReceivedEventArgs> AudioVolumeSet;

        /// <summary>
        /// Gets the connection adapter and if not constructed, gets an instance of the current Behaviour
        /// </summary>
        /// <value>The connection adapter.</value>
        private Scripts.Connection.IConnectionAdapter ConnectionAdapter
        {
            get
            {
                // The adapter is cached once a non-null singleton is found, and while it is null
                // each access looks it up again.
                if (_connectionAdapter == null)
                {
                    _connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        /// <summary>
        /// Gets the AppModeAdapter, if it is not constructed it will construct 
        /// </summary>
        /// <value>The app mode adapter.</value>
        private IAppModeAdapter AppModeAdapter
        {
            get
            {
                if (_appModeAdapter == null)
                {
                    // The adapter is built once, and the connection adapter it receives stays
                    // fixed for this behaviour's lifetime.
                    _appModeAdapter = new ForceBandAppModeAdapter(ConnectionAdapter);
                }
                return _appModeAdapter;
            }
        }

        /// <summary>
        /// Awake this instance and subscribe to events
        /// </summary>
        public override void Awake()
        {
            // Keep the base call, because this override replaces SingletonBehaviour's own Awake.
            base.Awake();
            // The first subscription reads the property and so builds the inner adapter. The
            // second one reuses it.
            AppModeAdapter.AudioVolumeReceived += AppModeAdapter_AudioVolumeReceived;
            AppModeAdapter.AudioVolumeSet += AppModeAdapter_AudioVolumeSet;
        }

        /// <summary>
        /// Appis the mode adapter_ audio volume received.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void AppModeAdapter_AudioVolumeReceived(object sender, AudioVolumeReceivedEventArgs e)
        {
            // The volume is logged before relaying, so it appears in the log even when no one is
            // listening.
            Debug.Log("ForceBandAppModeAdapterBehaviour + Audio volume received: " + e.Volume);
            // Both volume events are re-raised with this behaviour as sender.
            if (AudioVolumeReceived != null)
                AudioVolumeReceived(this, e);
        }

        /// <summary>
        /// Apps the mode adapter_ audio volume set.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void AppModeAdapter_AudioVolumeSet(object sender, AudioVolumeReceivedEventArgs e)
        {
            Debug.Log("ForceBandAppModeAdapterBehaviour + Audio volume set: " + e.Volume);
            if (AudioVolumeSet != null)
                AudioVolumeSet(this, e);
        }

        /// <summary>
        /// Sets the LED color of the ForceBand hub cap
        /// </summary>
        /// <param name="color">Color.</param>
        public void SetLED(Color color)
        {
            AppModeAdapter.SetLED(color);
        }

        /// <summary>
        /// Goes back to the layout menu of the ForceBand AppMode
        /// </summary>
        public void GoBackToMenu()
        {
            AppModeAdapter.GoBackToMenu();
        }

        /// <summary>
        /// Set the volume of the ForceBand Android.
        /// </summary>
        /// <param name="newVolume">New volume.</param>
        public void SetAudioVolume(byte newVolume)
        {
            // The byte is passed through unchanged, so any value from 0 to 255 reaches the adapter
            // with no clamping here.
            AppModeAdapter.SetAudioVolume(newVolume);
        }

        /// <summary>
        /// Play an audio file on the ForceBand
        /// </summary>
        /// <param name="startingSector">Starting sector.</param>
        /// <param name="playbackMode">Playback mode.</param>
        public void PlayAudioFile(ushort startingSector, Sytavan.ForceBandToy.AudioPlaybackMode playbackMode)
        {
            AppModeAdapter.PlayAudioFile(startingSector, playbackMode);
        }

        /// <summary>
        /// Plays the haptic pattern with the specified number of times. Send 0 to loop indefinitely
        /// </summary>
        /// <param name="pattern">Pattern.</param>
        /// <param name="loopTimes">Loop times.</param>
        public void PlayHapticPattern(Sytavan.ForceBandToy.HapticPatternType pattern, ushort loopTimes)
        {
            AppModeAdapter.PlayHapticPattern(pattern, loopTimes);
        }

        /// <summary>
        /// Raises the destroy event. Calls clean up and unsubscribes from events.
        /// </summary>
        public override void OnDestroy()
        {
            // Checking the field keeps teardown from building an adapter. The order is
            // unsubscribe, then Cleanup, then the base OnDestroy.
            if (_appModeAdapter != null)
            {
                _appModeAdapter.AudioVolumeReceived -= AppModeAdapter_AudioVolumeReceived;
                _appModeAdapter.AudioVolumeSet -= AppModeAdapter_AudioVolumeSet;
                Cleanup();
            }
            // The base OnDestroy runs last and always, whether or not an adapter was ever built.
            base.OnDestroy();
        }

        /// <summary>
        /// Cleanup this instance.
        /// </summary>
        public void Cleanup()
        {
            AppModeAdapter.Cleanup();
        }

        /// <summary>
        /// Read and raise the AudioVolumeReceived event with the current Android audio volume
        /// </summary>
        public void ReadAudioVolume()
        {
            // No value is returned. The reading comes back only through AudioVolumeReceived.
            AppModeAdapter.ReadAudioVolume();
        }
    }
}
