using System;
using System.Collections.Generic;
using Weapon = Sytavan.ForceBandToy.Weapon;

namespace CombatTraining
{
    /// <summary>
    /// Event arguments for when the <see cref="IWeaponMask"/>'s WeaponsUpdated happens.
    /// </summary>
    public class WeaponsUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// The list reference is shared with the sender, not copied, so later changes to the mask
        /// show through it.
        /// </summary>
        private List<Weapon> _weapons;

        /// <summary>
        /// When no current weapon is passed, CurrentWeapon is the enum's default value, which
        /// cannot be told apart from a real weapon with that value.
        /// </summary>
        public WeaponsUpdatedEventArgs(List<Weapon> weapons, Weapon currentWeapon = default(Weapon))
        {
            _weapons = weapons;
            CurrentWeapon = currentWeapon;
        }

        /// <summary>
        /// List of the current <see cref="Weapon"/>s
        /// </summary>
        public List<Weapon> Weapons
        {
        	get 
        	{
        		return _weapons;
        	}
        }

        public Weapon CurrentWeapon { get; private set; }
    }
}
