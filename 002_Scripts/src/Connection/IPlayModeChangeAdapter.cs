/*
 * Watches and controls the toy's play mode. Listening is started and stopped explicitly, and
 * changes arrive through PlayModeChanged. Unlocking modes and querying the unlocked modes each
 * report back through their own event, and CurrentPlayMode exposes the mode.
 */
using System;
using Connection;
using static Sytavan.ForceBandToy;
using Utilities;

namespace Connection
{
    public interface IPlayModeChangeAdapter : ICleanable
    {
        event EventHandler<PlayModeChangedEventArgs> PlayModeChanged;

        event EventHandler<EventArgs> PlayModesUnlocked;

        event EventHandler<PlayModeQueryEventArgs> UnlockedPlayModesResponseReceived;

        PlayMode CurrentPlayMode { get; }

        void UnlockPlayModes();

        void StartPlayModeChangeListening();

        void StopPlayModeChangeListening();

        void RequestCurrentUnlockedPlayModes();
    }
}
