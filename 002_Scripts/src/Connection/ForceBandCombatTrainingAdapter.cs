/*
 * Connects a Force Band to the combat-training game. It puts the band into combat-training mode,
 * turns on gesture and button events, and turns band replies into C# events. A weapon read is
 * requested at initialization. The reply handler maps the band's weapon name to an enum value and
 * raises WeaponChanged, while any gesture message raises WeaponUsed. RequestCurrentWeapon and the
 * listening methods share one flag for the response subscription, so the handler is attached at
 * most once.
 */
using System;
using Scripts.Connection;
using Sytavan;
using UnityEngine;
using CombatTraining;

namespace Connection
{
    public class ForceBandCombatTrainingAdapter : AbstractForceBandAdapter, ICombatTrainingAdapter
    {
        /// <summary>
        /// Guards the single ReceivedResponse subscription. RequestCurrentWeapon or
        /// OnStartListening sets it, and only OnStopListening clears it.
        /// </summary>
        private bool _registeredForResponses = false;
        private bool _shouldEnterCombatTrainingOnInit = false;

        public event EventHandler<EventArgs> WeaponUsed;

        public event EventHandler<WeaponChangedEventArgs> WeaponChanged;

        public ForceBandCombatTrainingAdapter(IConnectionAdapter connectionAdapter, bool shouldEnterCombatTrainingOnInit) : base(connectionAdapter)
        {
            _shouldEnterCombatTrainingOnInit = shouldEnterCombatTrainingOnInit;
            // Initialization runs here only when a toy is already present on the connection
            // adapter.
            if(connectionAdapter.ForceBandToy != null)
            {
                Initialize();
            }
        }

        protected override void OnInitialize()
        {
            Debug.Log("ForceBandCombatTrainingAdapter + Setting force band mode: " + Sytavan.ForceBandToy.SystemMode.CombatTraining);
			// The mode is changed only on request, but events are enabled and a weapon read is
			// sent either way.
			if(_shouldEnterCombatTrainingOnInit)
			{
                ForceBand.Mode = ForceBandToy.SystemMode.CombatTraining;
			}
            ForceBand.GestureEventsEnabled = true;
            ForceBand.ButtonEventsEnabled = true;
            RequestCurrentWeapon();
        }

        protected override void OnAsyncMessageReceived(object sender, ToyReceivedAsyncMessageEventArgs e)
        {
            // Every gesture counts as a weapon use, and the message data is not inspected.
            if(e.AsyncMessage.Type == AsyncMessage.AsyncMessageType.Gesture)
            {
                if(WeaponUsed != null)
                {
                    WeaponUsed(this, EventArgs.Empty);
                }
            }
        }

        private void ForceBand_ReceivedResponse(object sender, ToyReceivedResponseEventArgs e)
        {
            if(e.Response.Type == Response.ResponseType.GetCurrentWeapon)
            {
                // Without a "weap" entry no WeaponChanged is raised, though all keys are still
                // logged.
                if(e.Response.Data.ContainsKey("weap"))
                {
                    SendWeaponChangedEvent(GetWeaponFromString(e.Response.Data["weap"]));
                }
                foreach(var a in e.Response.Data)
                {
                    Debug.Log("ForceBandCombatTrainingAdapter + Received async has data with key: " + a.Key + " and value: " + a.Value);
                }
            }
        }

        /// <summary>
        /// Unknown or null names map to Weapon.None rather than throwing.
        /// </summary>
        private ForceBandToy.Weapon GetWeaponFromString(string weaponName)
        {
            // Matching is exact and case-sensitive: "saber" gives Weapon.Saber, while "Saber"
            // falls through to None.
            switch(weaponName)
            {
                case "blaster":
                    return ForceBandToy.Weapon.Blaster;
                case "bowcaster":
                    return ForceBandToy.Weapon.Bowcaster;
                case "saber":
                    return ForceBandToy.Weapon.Saber;
                case "rensaber":
                    return ForceBandToy.Weapon.Rensaber;
                case "baton":
                    return ForceBandToy.Weapon.Baton;
                case "raysstaff":
                    return ForceBandToy.Weapon.RaysStaff;
                case "xwing":
                    return ForceBandToy.Weapon.Xwing;
                case "tiefighter":
                    return ForceBandToy.Weapon.TieFighter;
                case "falcon":
                    return ForceBandToy.Weapon.Falcon;
            }
            return ForceBandToy.Weapon.None;
        }

        private void SendWeaponChangedEvent(Sytavan.ForceBandToy.Weapon weapon)
        {
            if(WeaponChanged != null)
            {
                WeaponChanged(this, new WeaponChangedEventArgs() { Weapon = weapon });
            }
        }

        /// <summary>
        /// WeaponChanged is raised even when no band is present, so listeners see the choice
        /// without the band mode or weapon mask changing.
        /// </summary>
        public void SetWeapon(Sytavan.ForceBandToy.Weapon weapon)
        {
            if(ForceBand != null)
            {
				if(ForceBand.Mode != ForceBandToy.SystemMode.CombatTraining)
				{
					ForceBand.Mode = ForceBandToy.SystemMode.CombatTraining;
				}
                WeaponMaskBehaviour.Instance.SetCurrentWeapon(weapon);
            }
			SendWeaponChangedEvent(weapon);
        }

        protected override void OnStartListening()
        {
            // Unlike OnInitialize, this always forces combat-training mode, whatever flag the
            // constructor received.
            ForceBand.Mode = ForceBandToy.SystemMode.CombatTraining;
            ForceBand.GestureEventsEnabled = true;
            ForceBand.ButtonEventsEnabled = true;
            if (!_registeredForResponses)
            {
                ForceBand.ReceivedResponse += ForceBand_ReceivedResponse;
                _registeredForResponses = true;
            }
        }

        protected override void OnStopListening()
        {
            // Events are turned off, but the band mode is left as it is.
            ForceBand.GestureEventsEnabled = false;
            ForceBand.ButtonEventsEnabled = false;
            if (_registeredForResponses)
            {
                ForceBand.ReceivedResponse -= ForceBand_ReceivedResponse;
                _registeredForResponses = false;
            }
        }

        public void RequestCurrentWeapon()
        {
            // Subscribes before sending the read so the GetCurrentWeapon reply is caught.
            if (!_registeredForResponses)
            {
                ForceBand.ReceivedResponse += ForceBand_ReceivedResponse;
                _registeredForResponses = true;
            }
            ForceBand.ReadCurrentWeapon();
        }
    }
}
