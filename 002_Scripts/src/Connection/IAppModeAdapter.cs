/*
 * Sends app-mode commands to the toy, covering the light, returning to the menu, audio and
 * haptics. Volume reads and writes return nothing, so their results come back through
 * AudioVolumeReceived and AudioVolumeSet, which share one argument type.
 */
using System;
using Sytavan;
using static Sytavan.ForceBandToy;
using UnityEngine;
using Utilities;

namespace Connection
{
    public interface IAppModeAdapter : ICleanable
    {
        event EventHandler<AudioVolumeReceivedEventArgs> AudioVolumeReceived;
        event EventHandler<AudioVolumeReceivedEventArgs> AudioVolumeSet;

        void SetLED(Color color);

        void GoBackToMenu();

        /// <summary>
        /// The volume is a single byte, so it can only range from 0 to 255.
        /// </summary>
        void SetAudioVolume(byte newVolume);

        void PlayAudioFile(ushort startingSector, AudioPlaybackMode playbackMode);

        void PlayHapticPattern(HapticPatternType pattern, ushort loopTimes);

        void ReadAudioVolume();
    }
}
