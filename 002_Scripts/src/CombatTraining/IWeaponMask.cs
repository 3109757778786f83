/*
 * Contract holding a list of toy weapons, where RequestUpdate asks for a refresh and
 * WeaponsUpdated reports the result.
 */
using System;
using System.Collections.Generic;
using Sytavan;
using Utilities;

namespace CombatTraining
{
    public interface IWeaponMask : ICleanable
    {
        event EventHandler<WeaponsUpdatedEventArgs> WeaponsUpdated;

        List<Sytavan.ForceBandToy.Weapon> Weapons { get; }

        void RequestUpdate();
    }
}
