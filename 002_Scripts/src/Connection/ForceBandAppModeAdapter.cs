/*
 * Holds the band of the current connection and forwards LED, audio, haptic and mode commands to
 * it. The band reference is set while connected and cleared for any other connection state, so
 * while disconnected every command does nothing. LED, audio playback and haptic commands first
 * switch the band into app control mode.
 */
using Scripts.Connection;
using Sytavan;
using static Sytavan.Response;
using Utilities;
using System;
using UnityEngine;

#pragma warning disable 0067

namespace Connection
{
    /// <summary>
    /// Responsible for setting the operating mode of the band.
    /// </summary>
    public class ForceBandAppModeAdapter : IAppModeAdapter, ICleanable
    {
        private IConnectionAdapter _connectionAdapter;
        private ForceBandToy _forceBand;

        public ForceBandAppModeAdapter(IConnectionAdapter connectionAdapter)
        {
            _connectionAdapter = connectionAdapter;
            // Picks up a band that is already connected when this adapter is created; later
            // connects and disconnects arrive through the event subscribed below.
            if(_connectionAdapter.ConnectionState == ConnectionState.Connected)
            {
                ForceBand = _connectionAdapter.ForceBandToy;
            }
            _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
        }

        public event EventHandler<AudioVolumeReceivedEventArgs> AudioVolumeReceived;
        public event EventHandler<AudioVolumeReceivedEventArgs> AudioVolumeSet;

        private ForceBandToy ForceBand
        {
            set
            {
                _forceBand = value;
            }
        }

        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            // Any state other than Connected clears the band, which makes every public command do
            // nothing until the next connection.
            ForceBand = e.ConnectionState == ConnectionState.Connected ? _connectionAdapter.ForceBandToy : null;
        }

        public void SetLED(UnityEngine.Color color)
        {
            if(_forceBand != null)
            {
                EnsureAppControlMode();
                // Convert.ToByte rounds to the nearest integer with ties to even, so a channel of
                // 0.5 gives 127.5 and becomes 128. A product that rounds above 255 or below 0,
                // such as a channel of 1.5, throws OverflowException.
                byte r = System.Convert.ToByte(color.r * 0xff);
                byte g = System.Convert.ToByte(color.g * 0xff);
                byte b = System.Convert.ToByte(color.b * 0xff);
                _forceBand.SetLED(r, g, b);
            }
        }

        public void GoBackToMenu()
        {
            if(_forceBand != null)
            {
                // Sets the mode directly, without EnsureAppControlMode; the next LED, audio or
                // haptic command switches the band back to app control.
                _forceBand.Mode = ForceBandToy.SystemMode.Menu;
            }
        }

        public void SetAudioVolume(byte newVolume)
        {
            if(_forceBand != null)
            {
                _forceBand.SetAudioVolume(newVolume);
                // Raised right after sending, with the requested volume rather than a value read
                // back from the band.
                if (AudioVolumeSet != null)
                {
                    AudioVolumeSet(this, new AudioVolumeReceivedEventArgs(newVolume));
                }
            }
        }

        public void ReadAudioVolume()
        {
            if(_forceBand != null)
            {
                // The handler is attached for each request and removes itself when a
                // GetAudioVolume response arrives.
                _forceBand.ReceivedResponse += ForceBand_ReceivedResponse;
                _forceBand.ReadAudioVolume();
            }            
        }

        private void ForceBand_ReceivedResponse(object sender, ToyReceivedResponseEventArgs e)
        {
            if(e.Response.Type == ResponseType.GetAudioVolume)
            {
                if(_forceBand != null)
                {
                    _forceBand.ReceivedResponse -= ForceBand_ReceivedResponse;
                }
                if(e.Response.Data.ContainsKey("vol"))
                {
                    if(AudioVolumeReceived != null)
                    {
                        // The vol text is converted only when there is a listener; it must be an
                        // integer from 0 to 255, otherwise Convert.ToByte throws.
                        byte newVolume = System.Convert.ToByte(e.Response.Data["vol"]);
                        AudioVolumeReceived(this, new AudioVolumeReceivedEventArgs(newVolume));
                    }
                }
            }
        }

        public void PlayAudioFile(UInt16 startingSector, ForceBandToy.AudioPlaybackMode playbackMode)
        {
            if(_forceBand != null)
            {
                EnsureAppControlMode();
                _forceBand.PlayAudioFile(startingSector, playbackMode);
            }
        }

        public void PlayHapticPattern(ForceBandToy.HapticPatternType pattern, UInt16 loopTimes)
        {
            if(_forceBand != null)
            {
                EnsureAppControlMode();
                _forceBand.PlayHapticPattern(pattern, loopTimes);
            }
        }

        private void EnsureAppControlMode()
        {
            // Assigns the mode only when it differs, so consecutive commands in app control mode
            // leave the mode untouched.
            if(_forceBand.Mode != ForceBandToy.SystemMode.AppControl)
            {
                _forceBand.Mode = ForceBandToy.SystemMode.AppControl;
            }
        }

        public void Cleanup()
        {
            if(_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
            }
        }
    }
}
