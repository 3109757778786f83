/*
 * Scene singleton that wraps a WeaponMask built over the card inventory singleton and relays its
 * WeaponsUpdated events with itself as the sender. The inner mask is created lazily on first
 * access to the WeaponMask property; Awake forces that creation and subscribes to it. Weapons and
 * RequestUpdate pass straight through to the inner mask. SetCurrentWeapon raises WeaponsUpdated
 * directly, with the current weapon attached. OnDestroy unhooks and cleans up the inner mask only
 * if it was ever created.
 */
using System;
using System.Collections.Generic;
using ForceAwareness;
using UnityEngine;
using Utilities;
using WebServices;
using Weapon = Sytavan.ForceBandToy.Weapon;

namespace CombatTraining
{
    public class WeaponMaskBehaviour : SingletonBehaviour<WeaponMaskBehaviour>, IWeaponMask, ICleanable
    {
        private IWeaponMask _weaponMask;

        public event EventHandler<WeaponsUpdatedEventArgs> WeaponsUpdated;

        private IWeaponMask WeaponMask
        {
            get
            {
                if (_weaponMask == null)
                {
                    _weaponMask = new WeaponMask(CardInventorySingletonBehaviour.Instance);
                }
                return _weaponMask;
            }
        }

        public List<Weapon> Weapons
        {
            get { return WeaponMask.Weapons; }
        }

        public override void Awake()
        {
            base.Awake();
            // The inner mask fills its list in its own constructor, before this subscription
            // exists, so that first fill is not relayed.
            WeaponMask.WeaponsUpdated += WeaponMaskOnWeaponsUpdated;
        }

        public void RequestUpdate()
        {
            WeaponMask.RequestUpdate();
        }

        private void WeaponMaskOnWeaponsUpdated(object sender, WeaponsUpdatedEventArgs weaponsUpdatedEventArgs)
        {
            Debug.Log ("WeaponMaskBehaviour + Weapon mask updated");
            if (WeaponsUpdated != null)
            {
                WeaponsUpdated.Invoke(this, weaponsUpdatedEventArgs);
            }
        }

        public void SetCurrentWeapon(Weapon currentWeapon)
        {
            WeaponsUpdated.Raise(this, new WeaponsUpdatedEventArgs(Weapons, currentWeapon));
        }

        public void Cleanup()
        {
            WeaponMask.Cleanup();
        }

        public override void OnDestroy()
        {
            if (_weaponMask != null)
            {
                _weaponMask.WeaponsUpdated -= WeaponMaskOnWeaponsUpdated;
                Cleanup();
            }

            base.OnDestroy();
        }
    }
}
