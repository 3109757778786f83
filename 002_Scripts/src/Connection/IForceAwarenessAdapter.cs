/*
 * Force awareness link to the toy. Callers enter or exit the mode, query holocron counts and the
 * angle to a holocron, and decrement or immediately find holocrons by rarity. Every result arrives
 * through an event rather than a return value, and IsInitialized together with Initialized expose
 * readiness.
 */
using System;
using Sytavan;
using StaticData;
using Utilities;

namespace Connection
{
    public interface IForceAwarenessAdapter : IForceBandAdapter, ICleanable
    {
        event EventHandler<EventArgs> Initialized;

        event EventHandler<HolocronCountReceivedEventArgs> HolocronCountReceived;

        event EventHandler<EventArgs> HolocronCountDecremented;

        event EventHandler<EventArgs> HolocronRarityCleared;

        event EventHandler<EventArgs> FoundLockedItem;

        event EventHandler<EventArgs> GrabbedItem;

        event EventHandler<AngleToHolocronEventArgs> AngleToHolocron;

        bool IsInitialized { get; }

        void CheckForHoloCounts();

        /// <summary>
        /// The Rarity argument chooses which holocron count to decrement, and
        /// HolocronCountDecremented is the matching event.
        /// </summary>
        void DecrementHolocronCount(Rarity rarity);

        void FindHolocronImmediately(Rarity rarity);

        void EnterForceAwarenessMode();

        void ExitForceAwarenessMode();

        void CheckAngleToHolocron();

        void EnableForceAwarenessEvents();
    }
}
