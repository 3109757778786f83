/*
 * Force band adapter that requests the weapon mask, receives it through WeaponMaskReceived, and
 * has a separate Initialized event.
 */
using System;
using CombatTraining;
using Utilities;

namespace Connection
{
    public interface IWeaponMaskAdapter : IForceBandAdapter, ICleanable
    {
        event EventHandler<EventArgs> Initialized;
        event EventHandler<WeaponsUpdatedEventArgs> WeaponMaskReceived;

        void RequestWeaponMask();
    }
}
