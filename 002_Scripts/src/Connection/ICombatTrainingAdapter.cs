/*
 * Combat training link to the toy: callers set or query the current weapon, and changes and weapon
 * use are reported through WeaponChanged and WeaponUsed.
 */
using System;
using Sytavan;
using static Sytavan.ForceBandToy;
using UnityEngine;
using Utilities;

namespace Connection
{
    public interface ICombatTrainingAdapter : ICleanable
    {
        event EventHandler<EventArgs> WeaponUsed;
        event EventHandler<WeaponChangedEventArgs> WeaponChanged;

        void SetWeapon(Weapon weapon);

        void RequestCurrentWeapon();
    }
}
