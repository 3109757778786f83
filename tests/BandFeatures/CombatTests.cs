/*
 * Drives the band's combat-training and weapon-mask adapters against the simulated band and checks
 * both directions. Values the band holds reach the adapters' events, and calls on the adapters
 * change what the band stores. Each test builds its objects and runs engine frames until an
 * awaited event or condition appears. It then reads the simulator's values.
 */
using System.Collections.Generic;
using CombatTraining;
using ConditionsV2;
using Connection.Behaviours;
using UnityEngine;
using Xunit;
using Weapon = Sytavan.ForceBandToy.Weapon;

namespace Tests.BandFeatures
{
    public class CombatTests : BandTest
    {
        [Fact]
        public void TheCombatAdapterReportsTheBandsWeaponAndSetsANewOneThroughTheMask()
        {
            ConnectedCore();
            WeaponMask();
            Make<ForceBandWeaponMaskAdapterBehaviour>();
            // The band's weapon is set before the combat adapter exists, so the first
            // WeaponChanged event carries Blaster.
            Sim.SIM_set("weap", "blaster");
            var combat = Make<ForceBandCombatTrainingAdapterBehaviour>();
            var weapons = new List<Weapon>();
            combat.WeaponChanged += (sender, e) => weapons.Add(e.Weapon);

            RunUntil(() => weapons.Count == 1, "the band's weapon");
            // Making the combat adapter also switches the band into combattraining mode, checked
            // once its first event has arrived.
            Assert.Equal("combattraining", Sim.Get("mode"));
            Assert.Equal(Weapon.Blaster, weapons[0]);
            // No frame runs between SetWeapon and the two asserts below, so both the event and the
            // band's stored weapon change within the call.
            combat.SetWeapon(Weapon.Rensaber);
            Assert.Equal(Weapon.Rensaber, weapons[1]);
            Assert.Equal("rensaber", Sim.Get("weap"));
        }

        [Fact]
        public void TheWeaponMaskAdapterInitializesOnConnectThenReadsAndWritesTheMask()
        {
            var core = Core();
            var mask = WeaponMask();
            // With _startListeningOnStart true, the single frame below runs Start before the band
            // connects; the initialized condition is met only once Connected is called.
            var adapter = Make<ForceBandWeaponMaskAdapterBehaviour>("_startListeningOnStart", true);
            var initialized = Make<WeaponMaskAdapterInitializedActiveConditionBehaviour>();
            var met = false;
            initialized.Met += (sender, e) => met = true;
            List<Weapon> received = null;
            adapter.WeaponMaskReceived += (sender, e) => received = e.Weapons;
            EngineHost.RunFrame();

            Connected(core);
            Assert.True(met);
            Sim.SIM_set("enabledweapm", "blaster,raysstaff,xwing");
            adapter.RequestWeaponMask();
            RunUntil(() => received != null, "the mask");
            // The comma-separated mask is turned into weapons in the order the band lists them.
            Assert.Equal(new[] { Weapon.Blaster, Weapon.RaysStaff, Weapon.Xwing }, received);

            // Setting the current weapon writes weap and sends setenabledweapm with an empty mask
            // field, again without a frame in between.
            mask.SetCurrentWeapon(Weapon.Baton);
            Assert.Equal("baton", Sim.Get("weap"));
            Assert.Contains("setenabledweapm(mask=;weap=baton;)", Sim.LastReceived("setenabledweapm"));
        }

        [Fact]
        public void InASceneOpenedAfterTheBandConnectedTheInitializedConditionAsksForTheMask()
        {
            // The band is connected before the adapter and condition exist, so one frame must pick
            // up the existing connection and send exactly one getenabledweapm request.
            ConnectedCore();
            WeaponMask();
            Make<ForceBandWeaponMaskAdapterBehaviour>();
            var initialized = Make<WeaponMaskAdapterInitializedActiveConditionBehaviour>();
            Make<RequestWeaponMaskOnConditionBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { initialized });

            EngineHost.RunFrame();
            Assert.True(initialized.IsMet);
            Assert.Equal(1, Sim.SIM_receivedCount("getenabledweapm"));
        }
    }
}
