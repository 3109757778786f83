/*
 * Relays a weapon mask adapter, built from the connection adapter and weapon mask singletons, as a
 * scene singleton. Awake builds it and subscribes to its Initialized and WeaponMaskReceived
 * events, which are re-raised with this behaviour as sender. Start may report an already connected
 * band and can begin listening. Listening control, mask requests and cleanup forward to the
 * adapter, and OnDestroy detaches the handlers before cleaning up.
 */
using System;
using UnityEngine;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using CombatTraining;
using Utilities;

namespace Connection.Behaviours {
    public class ForceBandWeaponMaskAdapterBehaviour : SingletonBehaviour<ForceBandWeaponMaskAdapterBehaviour>, IForceBandAdapter, IWeaponMaskAdapter, ICleanable {

        public event EventHandler<EventArgs> Initialized;
        public event EventHandler<WeaponsUpdatedEventArgs> WeaponMaskReceived;
        
        /// <summary>
        /// Defaults to false, so listening waits for an explicit StartListening call unless this is
        /// set in the inspector.
        /// </summary>
        [SerializeField]
        private bool _startListeningOnStart;

        private IWeaponMaskAdapter _weaponMaskAdapter;
        /// <summary>
        /// Created on first read and then kept; Awake performs that first read.
        /// </summary>
        private IWeaponMaskAdapter WeaponMaskAdapter {
            get {
                if(_weaponMaskAdapter == null) {
                    _weaponMaskAdapter = new ForceBandWeaponMaskAdapter(AbstractConnectionAdapterBehaviour.Instance, WeaponMaskBehaviour.Instance);
                }
                return _weaponMaskAdapter;
            }
        }

        public override void Awake() {
            base.Awake();

            WeaponMaskAdapter.Initialized += WeaponMaskAdapterOnInitialized;
            WeaponMaskAdapter.WeaponMaskReceived += WeaponMaskAdapterOnWeaponMaskReceived;
        }

        /// <summary>
        /// Listening starts in Start rather than Awake, so other objects' Awake runs first and can
        /// subscribe to the events. For the same reason a band connected before this scene opened
        /// is reported as Initialized here: the adapter's own event ran in its constructor.
        /// </summary>
        private void Start() {
            if(AbstractConnectionAdapterBehaviour.Instance.ForceBandToy != null) {
                WeaponMaskAdapterOnInitialized(this, EventArgs.Empty);
            }
            if(_startListeningOnStart) {
                StartListening();
            }
        }

        /// <summary>
        /// Passes the received args through; when called from Start they are EventArgs.Empty.
        /// </summary>
        private void WeaponMaskAdapterOnInitialized(object sender, EventArgs eventArgs){
            if(Initialized != null) {
                Initialized(this, eventArgs);
            }
        }

        /// <summary>
        /// Forwards the received weapon data unchanged and only replaces the sender.
        /// </summary>
        private void WeaponMaskAdapterOnWeaponMaskReceived(object sender, WeaponsUpdatedEventArgs weaponsUpdatedEventArgs){
            if(WeaponMaskReceived != null) {
                WeaponMaskReceived(this, weaponsUpdatedEventArgs);
            }
        }

        public void StartListening() {
            WeaponMaskAdapter.StartListening();
        }

        public void StopListening() {
            WeaponMaskAdapter.StopListening();
        }

        public void Cleanup() {
            WeaponMaskAdapter.Cleanup();
        }

        public override void OnDestroy() {
            // The field check keeps teardown from building an adapter that was never used.
            // Handlers are removed first, then the adapter is cleaned up.
            if (_weaponMaskAdapter != null) {
                _weaponMaskAdapter.Initialized -= WeaponMaskAdapterOnInitialized;
                _weaponMaskAdapter.WeaponMaskReceived -= WeaponMaskAdapterOnWeaponMaskReceived;
                Cleanup();
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Forwards the request and returns nothing; this behaviour only relays what arrives
        /// through WeaponMaskReceived.
        /// </summary>
        public void RequestWeaponMask() {
            WeaponMaskAdapter.RequestWeaponMask();
        }
    }
}
