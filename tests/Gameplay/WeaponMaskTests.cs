/*
 * Builds a weapon mask from the owned weapon cards and sends it to a connected simulated band. Two
 * separate manual conditions drive the work: one refreshes the mask and the other asks the band
 * for its mask back. Adding the Saber card (id 3) extends the mask straight away, and the band
 * then receives the new list. The adapter's event returns the mask the band holds.
 */
using System.Collections.Generic;
using CombatTraining;
using ConditionsV2;
using Connection.Behaviours;
using ForceAwareness;
using ModulePresentationV2;
using StaticData;
using UnityEngine;
using Xunit;
using Weapon = Sytavan.ForceBandToy.Weapon;

namespace Tests.Gameplay
{
    public class WeaponMaskTests : EngineTest
    {
        [Fact]
        public void TheOwnedWeaponCardsMakeTheBandsWeaponMaskWhichIsRefreshedAndReadOnConditions()
        {
            GameplayScene.ConnectedBand();
            var inventory = GameplayScene.Inventory();
            var mask = Make<WeaponMaskBehaviour>();
            var adapter = Make<ForceBandWeaponMaskAdapterBehaviour>();
            var updated = Make<WeaponMaskUpdatedActiveConditionBehaviour>();
            var refresh = Make<StartManuallyConditionBehaviour>();
            // The refresh condition and the read condition are separate, so the test can start
            // each step on its own.
            Make<UpdateWeaponMaskOnConditionBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { refresh });
            var read = Make<StartManuallyConditionBehaviour>();
            Make<RequestWeaponMaskOnConditionBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { read });
            List<Weapon> received = null;
            // The handler captures the weapons the band reports; null means nothing has come back
            // yet.
            adapter.WeaponMaskReceived += (sender, e) => received = e.Weapons;
            EngineHost.RunFrame();

            refresh.StartCondition();
            // Before card 3 is added, the mask holds only Blaster.
            Assert.Equal(new[] { Weapon.Blaster }, mask.Weapons);
            Assert.True(updated.IsMet);
            inventory.AddCardToInventory(new CardData(StaticDataProvider.Instance.GetForceAwarenessCardDefinition(3), 1, 1));
            // The mask changes as soon as the card is added, with no second start of the refresh
            // condition.
            Assert.Equal(new[] { Weapon.Blaster, Weapon.Saber }, mask.Weapons);
            // The simulated band holds the mask as comma-separated weapon names, and it arrives
            // over several frames.
            RunUntil(() => Sim.Get("enabledweapm") == "blaster,saber", "the band's mask");

            read.StartCondition();
            RunUntil(() => received != null, "the band's mask to be read");
            Assert.Equal(new[] { Weapon.Blaster, Weapon.Saber }, received);
        }
    }
}
