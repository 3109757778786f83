using System;
using System.Collections.Generic;
using ForceAwareness;
using StaticData;
using Utilities;
using WebServices;
using Weapon = Sytavan.ForceBandToy.Weapon;

namespace CombatTraining
{
    /// <summary>
    /// The WeaponMask is a class that keeps track of the <see cref="Weapon"/> cards in the user's card inventory.
    /// The weapon mask class is used
    /// to determine the current list of <see cref="Weapon"/> cards in a user's possession.
    /// </summary>
    public class WeaponMask : IWeaponMask, ICleanable
    {
        /// <summary>
        /// The mask subscribes to this inventory, so Cleanup must be called to release it.
        /// </summary>
        private ICardInventory _cardInventory;
        /// <summary>
        /// Weapons are only ever added, never removed, so a weapon stays listed after its card
        /// leaves the inventory.
        /// </summary>
        private List<Weapon> _weapons = new List<Weapon>();

        /// <summary>
        /// Initializes a new instance of the <see cref="WeaponMask"/> class.
        /// </summary>
        /// <param name="cardInventory">Card inventory.</param>
        public WeaponMask(ICardInventory cardInventory)
        {
            _cardInventory = cardInventory;
            // The subscription comes before the first scan so no update is missed. The first scan
            // runs in the constructor, before any handler can have subscribed to WeaponsUpdated,
            // so that event is not seen.
            _cardInventory.InventoryUpdated += CardInventoryOnInventoryUpdated;
            UpdateWeapons();
        }

        /// <summary>
        /// The WeaponsUpdated event is sent when the weapon mask is updated by a list of cards.
        /// </summary>
        public event EventHandler<WeaponsUpdatedEventArgs> WeaponsUpdated;

        /// <summary>
        /// List of the currently known <see cref="Weapon"/>s.
        /// </summary>
        public List<Weapon> Weapons
        {
            // The live list is returned, not a copy.
            get { return _weapons; }
        }

        /// <summary>
        /// Updates the weapons in the users inventory
        /// </summary>
        private void UpdateWeapons()
        {
            // The event is raised once per scan, and only when at least one new weapon was added.
            bool weaponListUpdated = false;

            // Make sure we're getting cards we own
            List<ICard> ownedCards = _cardInventory.GetCardsOwned();
            foreach (ICard card in ownedCards)
            {
                // try to get the definition of this card
                CombatTrainingCardDefinition combatTrainingCardDefinition = card.CardDef.CombatTrainingDef;

                // There are some cards that are not weapon/combat training cards
                // only proceed if we have a definition and we don't already have the weapon
                if (combatTrainingCardDefinition != null
                    && !_weapons.Contains (combatTrainingCardDefinition.Weapon)) {

                    _weapons.Add(combatTrainingCardDefinition.Weapon);
                    weaponListUpdated = true;
                }
            }

            if (weaponListUpdated)
            {
                SendWeaponsUpdatedEvent();
            }
        }

        private void SendWeaponsUpdatedEvent()
        {
            if (WeaponsUpdated != null)
            {
                // Listeners receive the live list with no current weapon set.
                WeaponsUpdated.Invoke(this, new WeaponsUpdatedEventArgs(_weapons));
            }
        }

        public void RequestUpdate()
        {
            UpdateWeapons();
        }

        private void CardInventoryOnInventoryUpdated(object sender, CardListEventArgs cardListEventArgs)
        {
            UpdateWeapons();
        }

        /// <summary>
        /// Must be called to remove the inventory subscription; the mask cannot do this by itself.
        /// </summary>
        public void Cleanup()
        {
            if (_cardInventory != null)
            {
                _cardInventory.InventoryUpdated -= CardInventoryOnInventoryUpdated;
            }
        }
    }
}
