/*
 * Exercises the combat-training menu (the armory) against a simulated band. Each test builds the
 * scene through the nested Armory helper. The helper sets the band's weapon in the simulator,
 * starts a connected band and the card inventory, and adds the given cards. It then wires slots, a
 * category group, texts and a card dialog into the menu. The first test checks what the menu shows
 * on entry and that each slot pick reaches the band as its weapon value. The second checks the
 * card-count conditions and the first-visit flag against the same scene.
 */
using System.Collections.Generic;
using System.Linq;
using CombatTraining;
using Connection.Behaviours;
using ForceAwareness;
using StaticData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Weapon = Sytavan.ForceBandToy.Weapon;

namespace Tests.Gameplay
{
    public class ArmoryTests : EngineTest
    {
        /// <summary>
        /// The order of the steps matters: the simulator's weapon is set before the band connects,
        /// and a frame runs so the inventory has started before the opened cards are added to it.
        /// </summary>
        private sealed class Armory
        {
            public CardDialogRig Card = new CardDialogRig();
            public CombatTrainingMenuBehaviour Menu;
            public List<CombatTrainingMenuItemBehaviour> Slots;
            public Text Name, Count;

            /// <summary>The armory scene on a band holding the weapon, with the cards opened.</summary>
            public Armory(string bandWeapon, params int[] openedCards)
            {
                Sim.SIM_set("weap", bandWeapon);
                GameplayScene.ConnectedBand();
                var inventory = GameplayScene.Inventory();
                EngineHost.RunFrame();
                foreach (var id in openedCards)
                {
                    inventory.AddCardToInventory(new CardData(StaticDataProvider.Instance.GetForceAwarenessCardDefinition(id), 1, 1));
                }

                Make<WeaponMaskBehaviour>();
                Make<ForceBandWeaponMaskAdapterBehaviour>();
                var icons = Make<CardIconProviderBehaviour>("_atlasResourcesPath", "Cards/Icons");
                // Three slots, each on an object with an Image whose sprite name the first test
                // reads; a slot that gets no card keeps a null CardDefinition.
                Slots = Enumerable.Range(0, 3).Select(i => Add<CombatTrainingMenuItemBehaviour>(new GameObject("Slot" + i, typeof(Image)), "_cardIconProvider", icons)).ToList();
                // The single category group has id 1 and owns all three slots, so every card the
                // menu places lands in one of them.
                var group = Make<CombatTrainingMenuCategoryGroupBehaviour>("_combatTrainingGroupID", 1, "_cardSlots", Slots);
                Name = Make<Text>();
                Count = Make<Text>();
                Make<ForceBandCombatTrainingAdapterBehaviour>();
                Menu = Make<CombatTrainingMenuBehaviour>("_selectedItemThumbnail", Make<Image>(), "_selectedItemName", Name, "_ownedItemCount", Count,
                    "_cardIconProvider", icons, "_modalDialogBehaviour", Card.Dialog, "_categoryGroups", new List<CombatTrainingMenuCategoryGroupBehaviour> { group });
            }
        }

        /// <summary>
        /// Returns the id of the first card definition whose combat-training entry uses the weapon;
        /// First throws if no definition has one.
        /// </summary>
        private static int CardOf(Weapon weapon)
        {
            return StaticDataProvider.Instance.ForceAwarenessCardDefinitions.Values.First(c => c.CombatTrainingDef != null && c.CombatTrainingDef.Weapon == weapon).Id;
        }

        [Fact]
        public void FillsSlotsWithOpenedWeaponCardsShowsTheBandsWeaponAndSendsEveryPickToTheBand()
        {
            var armory = new Armory("saber", CardOf(Weapon.Saber));
            // Entering the armory opens the card dialog on the band's weapon card, so the menu's
            // texts are checked only once the dialog shows.
            RunUntil(() => armory.Card.Dialog.IsShowing, "the band's weapon card");

            // Only the saber card is added, yet the test expects a count of 2 and a blaster card
            // in the second slot, with the third slot left empty.
            Assert.Equal("2", armory.Count.text);
            Assert.Equal(new[] { "CT_THUMB_SABER", "CT_THUMB_BLASTER", null }, armory.Slots.Select(s => s.CardDefinition == null ? null : s.GetComponent<Image>().sprite.name));
            Assert.Equal(StaticDataProvider.Instance.GetForceAwarenessCardDefinition(CardOf(Weapon.Saber)).Name, armory.Name.text);
            // The dialog is closed through its close button and the test waits until it is gone
            // before making picks.
            armory.Card.CloseButton.Report();
            RunUntil(() => !armory.Card.Dialog.IsShowing, "the card to close");

            // Picks alternate blaster, saber, blaster so each one changes the band's weapon value;
            // slot 0 must reach the band as "saber" and slot 1 as "blaster".
            foreach (var pick in new[] { 1, 0, 1 })
            {
                armory.Menu.SetSelectedItem(armory.Slots[pick]);
                RunUntil(() => Sim.Get("weap") == (pick == 0 ? "saber" : "blaster"), "pick " + pick + " to reach the band");
            }
        }
    
        [Fact]
        public void TheUniqueWeaponCardCountAndTheFirstVisitFlagMeetTheArmorysConditions()
        {
            var armory = new Armory("saber", CardOf(Weapon.Saber));
            // Both conditions read the menu as their count provider; with the menu's count of two,
            // the threshold of 2 is met and the threshold of 3 is not.
            var two = Make<HasMinimumUniqueCombatCardCountActiveConditionBehaviour>("_combatCardCountProvider", armory.Menu, "_expectedCount", 2);
            var three = Make<HasMinimumUniqueCombatCardCountActiveConditionBehaviour>("_combatCardCountProvider", armory.Menu, "_expectedCount", 3);
            var settings = Make<HasSeenWeaponSwapHelpSettingsAdapterBehaviour>();
            var seenHelp = Make<HasSeenSwapHelpPassiveConditionBehaviour>("_firstCombatTrainingSettings", settings);
            // Before the first-visit setter exists and a frame has run, the swap-help condition is
            // not met.
            Assert.False(seenHelp.IsMet);
            Make<SetFirstCombatTrainingVisitOnStartBehaviour>("_firstCombatTrainingSettings", settings, "_valueToSet", false);
            EngineHost.RunFrame();

            Assert.True(two.IsMet);
            Assert.False(three.IsMet);
            Assert.True(seenHelp.IsMet);
            // GetInt is given a default of 1, so reading 0 shows that the setter wrote the key
            // with false, not merely that the key is absent.
            Assert.Equal(0, PlayerPrefs.GetInt("IsFirstCombatTraining", 1));
        }
    }
}
