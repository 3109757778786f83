using System;
using System.Collections.Generic;
using CombatTraining;
using Scripts.Connection;
using Sytavan;
using Debug = UnityEngine.Debug;

namespace Connection
{
    
    /// <summary>
    /// Provides mechanisms for querying the force band for the available weapons
    /// to set to the UI.
    /// </summary>
    public class ForceBandWeaponMaskAdapter : AbstractForceBandAdapter, IWeaponMaskAdapter
    {
        private bool _registeredForResponses;
        private IWeaponMask _weaponMask;
        /// <summary>
        /// Listens for weapon updates and initializes once a Force Band is available.
        /// </summary>
        /// <param name="connectionAdapter">The connection adapter providing the Force Band.</param>
        /// <param name="weaponMask">The weapon mask whose updates are sent to the Force Band.</param>
        public ForceBandWeaponMaskAdapter(IConnectionAdapter connectionAdapter, IWeaponMask weaponMask) : base(connectionAdapter)
        {
            // Every weapon update from the game is pushed to the band while a band is present.
            // Updates are dropped while it is absent.
            _weaponMask = weaponMask;
            _weaponMask.WeaponsUpdated += WeaponMaskOnWeaponsUpdated;

            // If the band is already there, initialization runs at once, which raises Initialized
            // during construction before any outside handler can subscribe;
            // ForceBandWeaponMaskAdapterBehaviour raises its own Initialized again on Start.
            if(connectionAdapter.ForceBandToy != null)
                Initialize();
        }

        public event EventHandler<EventArgs> Initialized;
        
        private void WeaponMaskOnWeaponsUpdated(object sender, WeaponsUpdatedEventArgs weaponsUpdatedEventArgs)
        {
            if (ForceBand != null)
            {
                ForceBand.SetEnabledWeaponMask(weaponsUpdatedEventArgs.Weapons, weaponsUpdatedEventArgs.CurrentWeapon);
            }
        }

        public event EventHandler<WeaponsUpdatedEventArgs> WeaponMaskReceived;

        protected override void OnInitialize()
        {
            if (Initialized != null)
            {
                Initialized.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles one mask response, then unregisters, so each RequestWeaponMask call yields at
        /// most one WeaponMaskReceived event.
        /// </summary>
        private void ForceBandOnReceivedResponse(object sender, ToyReceivedResponseEventArgs toyReceivedResponseEventArgs)
        {
            //the mask response is of type GetWeaponMask
            if (toyReceivedResponseEventArgs.Response.Type == Response.ResponseType.GetEnabledWeaponMask)
            {
                //Unregister for this event
                UnregisterForResponses();
                
                IDictionary<string, string> responseDictionary = toyReceivedResponseEventArgs.Response.Data;
                if (responseDictionary.ContainsKey("mask"))
                {
                    // The mask arrives as comma separated weapon names. For example, "A,B" gives
                    // two entries. Unrecognized names become Weapon.None instead of failing.
                    string[] weaponMasks = responseDictionary["mask"].Split(',');
                    
                    //Create list of weapons parsed from the masks
                    List<ForceBandToy.Weapon> weaponList = new List<ForceBandToy.Weapon>();
                    
                    for (int i = 0; i < weaponMasks.Length; ++i)
                    {
                        weaponList.Add(weaponMasks[i].ToEnum<ForceBandToy.Weapon>(ForceBandToy.Weapon.None, true));
                    }
                    
                    SendWeaponMaskReceivedEvent(weaponList);
                }
            }
        }

        private void SendWeaponMaskReceivedEvent(List<ForceBandToy.Weapon> masks)
        {
            if (WeaponMaskReceived != null)
            {
                // The received mask has no current weapon, so None is sent in its place.
                WeaponMaskReceived.Invoke(this, new WeaponsUpdatedEventArgs(masks, ForceBandToy.Weapon.None));    
            }
        }

        protected override void OnStartListening()
        {
            RegisterForResponses();
        }

        private void RegisterForResponses()
        {
            // The flag stops a second subscription, which would otherwise raise the event twice
            // per response.
            if (!_registeredForResponses)
            {
                ForceBand.ReceivedResponse += ForceBandOnReceivedResponse;
                _registeredForResponses = true;
            }
        }

        protected override void OnStopListening()
        {
            UnregisterForResponses();
        }

        private void UnregisterForResponses()
        {
            if (_registeredForResponses)
            {
                ForceBand.ReceivedResponse -= ForceBandOnReceivedResponse;
                _registeredForResponses = false;
            }
        }

        public void RequestWeaponMask()
        {
            if (ForceBand != null)
            {
                // Registering before the request ensures the reply cannot arrive before the
                // handler is attached.
                RegisterForResponses();
                ForceBand.GetEnabledWeaponMask();    
            }
        }
    }
    
}
