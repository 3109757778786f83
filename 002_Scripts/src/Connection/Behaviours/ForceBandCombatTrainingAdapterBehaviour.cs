using UnityEngine;
using Connection;
using System;
using Sytavan;

namespace Connection.Behaviours
{
    /// <summary>
    /// Concrete singleton behaviour that exposes access to the ForceBand Combat training service
    /// </summary>
    public class ForceBandCombatTrainingAdapterBehaviour : SingletonBehaviour<ForceBandCombatTrainingAdapterBehaviour>, ICombatTrainingAdapter, Utilities.ICleanable
    {
        /// <summary>
        /// Event raised when the weapon is used
        /// </summary>
        public event System.EventHandler<System.EventArgs> WeaponUsed;

        /// <summary>
        /// Event raised when the weapon is changed
        /// </summary>
        public event System.EventHandler<WeaponChangedEventArgs> WeaponChanged;

        /// <summary>
        /// Holds the connection adapter
        /// </summary>
        private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Holds the CombatTrainingAdapter
        /// </summary>
        private ICombatTrainingAdapter _combatTrainingAdapter;

        /// <summary>
        /// Determines whether this instance should enter combat training on initialize.
        /// </summary>
        [SerializeField]
        private bool _shouldEnterCombatTrainingOnInit = true;

        /// <summary>
        /// Gets the connection adapter or gets an instance of the current behaviour if no connection adapter has been constructed
        /// </summary>
        /// <value>The connection adapter.</value>
        private Scripts.Connection.IConnectionAdapter ConnectionAdapter
        {
            get
            {
                if (_connectionAdapter == null)
                {
                    // The adapter is cached once a non-null singleton is found, and while it is
                    // null each access looks it up again.
                    _connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        /// <summary>
        /// Gets the combat training adapter. If one does not exist, create one
        /// </summary>
        /// <value>The combat training adapter.</value>
        private ICombatTrainingAdapter CombatTrainingAdapter
        {
            get
            {
                if (_combatTrainingAdapter == null)
                {
                    // _shouldEnterCombatTrainingOnInit is read only here, at construction.
                    // Changing it afterwards does not affect the existing adapter.
                    _combatTrainingAdapter = new ForceBandCombatTrainingAdapter(ConnectionAdapter, _shouldEnterCombatTrainingOnInit);
                }

                return _combatTrainingAdapter;
            }
        }

        /// <summary>
        /// Raises the awake event and subscribes to WeaponUsed and WeaponChanged events
        /// </summary>
        public override void Awake()
        {
            // Keep the base call, because this override replaces SingletonBehaviour's own Awake.
            base.Awake();
            // Building the adapter here means the flag's serialized value at Awake is the one
            // used, because Unity deserializes fields before Awake.
            CombatTrainingAdapter.WeaponUsed += CombatTrainingAdapter_WeaponUsed;
            CombatTrainingAdapter.WeaponChanged += CombatTrainingAdapter_WeaponChanged;
        }

        /// <summary>
        /// Combats the training adapter weapon used.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void CombatTrainingAdapter_WeaponUsed(object sender, System.EventArgs e)
        {
            // Both weapon events are re-raised with this behaviour as sender.
            if (WeaponUsed != null)
                WeaponUsed(this, e);
        }

        /// <summary>
        /// Combats the training adapter weapon changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void CombatTrainingAdapter_WeaponChanged(object sender, WeaponChangedEventArgs e)
        {
            if (WeaponChanged != null)
                WeaponChanged(this, e);
        }

        /// <summary>
        /// Sets the weapon.
        /// </summary>
        /// <param name="weapon">Weapon.</param>
        public void SetWeapon(Sytavan.ForceBandToy.Weapon weapon)
        {
            CombatTrainingAdapter.SetWeapon(weapon);
        }

        /// <summary>
        /// Raises the destroy event. Calls Cleanup and unsubscribes from events
        /// </summary>
        public override void OnDestroy()
        {
            // Checking the field keeps teardown from building an adapter. Cleanup runs before
            // unsubscribing, so weapon events raised during Cleanup are still relayed.
            if (_combatTrainingAdapter != null)
            {
                Cleanup();
                _combatTrainingAdapter.WeaponUsed -= CombatTrainingAdapter_WeaponUsed;
                _combatTrainingAdapter.WeaponChanged -= CombatTrainingAdapter_WeaponChanged;
            }
            // The base OnDestroy runs last, whether or not an adapter was built.
            base.OnDestroy();
        }

        /// <summary>
        /// Cleanup this instance.
        /// </summary>
        public void Cleanup()
        {
            // This goes through the property, so calling it before Awake builds an adapter first.
            CombatTrainingAdapter.Cleanup();
        }

        /// <summary>
        /// Request the current weapon status of the ForceBand
        /// </summary>
        public void RequestCurrentWeapon()
        {
            CombatTrainingAdapter.RequestCurrentWeapon();
        }
    }
}
