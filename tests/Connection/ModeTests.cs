/*
 * Tests that drive the simulated band through Sim.SIM_set and expect the app's mode objects to
 * follow it. The system mode adapter tracks the band's mode, conditions read it, an enforcer puts
 * a mode outside its list back to Idle, setters change the mode on connect, on a condition and on
 * pause, and unlocked play modes are written to the band, read back and tracked. Each test builds
 * components with Make, which sets their fields before Awake, runs a frame so Start-time
 * behaviours act, then waits with RunUntil, which fails the test on timeout.
 */
using System.Collections.Generic;
using ConditionsV2;
using Connection.Behaviours;
using ModulePresentationV2;
using Scripts.Connection.Behaviours;
using UnityEngine;
using Xunit;
using static Sytavan.ForceBandToy;

namespace Tests.Connection
{
    /// <summary>The band's system mode (tracked, enforced, set) and its play modes.</summary>
    public class ModeTests : ConnectionTest
    {
        [Fact]
        public void TheSystemModeIsTrackedAndKeptInsideTheAllowedModes()
        {
            ConnectedCore();
            var modes = Make<ForceBandSystemModeChangeAdapterBehaviour>();
            var combat = Make<SystemModeChangedActiveConditionBehaviour>("_expectedMode", SystemMode.CombatTraining);
            var inCombat = Make<IsInSystemModePassiveConditionBehaviour>("_systemModeChangeAdapter", modes, "_expectedMode", SystemMode.CombatTraining);
            // Only Idle and CombatTraining are allowed here, so any other mode the band reports is
            // expected to be replaced by Idle.
            var enforcer = Make<ForceBandSystemModeEnforcerBehaviour>("_expectedModes", new[] { SystemMode.Idle, SystemMode.CombatTraining }, "_resetMode", SystemMode.Idle);
            // Enforcing begins in this behaviour's Start, which is why a frame runs before the
            // band's mode is changed.
            Make<StartEnforcingSystemModeOnStartBehaviour>("_systemModeEnforcer", enforcer);
            // Its labels are read at the end: the expected order shows the disallowed
            // ForceAwareness recorded before the Idle that replaced it.
            Make<SystemModeChangeRecorderBehaviour>();
            EngineHost.RunFrame();

            Sim.SIM_set("mode", "combattraining");
            RunUntil(() => combat.IsMet, "combat training");
            Assert.True(inCombat.IsMet);

            Sim.SIM_set("mode", "forceawareness");
            // ForceAwareness is outside the allowed list, so the wait is for the reset mode, and
            // the next assert shows the reset reached the band itself.
            RunUntil(() => modes.CurrentSystemMode == SystemMode.Idle, "the enforced mode");
            Assert.Equal("idle", Sim.Get("mode"));
            Assert.False(inCombat.IsMet);
            EngineHost.RunFrame();
            Assert.Equal(new[] { "CombatTraining", "ForceAwareness", "Idle" }, ComponentsHost.GuiLabels);
        }

        [Fact]
        public void TheBandModeIsSetOnConnectOnAConditionAndWhenTheAppIsBackgrounded()
        {
            BuildCore();
            var modes = Make<ForceBandSystemModeChangeAdapterBehaviour>();
            Make<SetForceBandSystemModeOnStartBehaviour>("_setMode", SystemMode.AppControl);
            var trigger = Make<StartManuallyConditionBehaviour>();
            Make<SetForceBandModeOnConditionBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { trigger }, "_modeToSet", SystemMode.CombatTraining);
            Make<SetForceBandModeOnAppBackgroundStatusChangedBehaviour>("_setToMode", SystemMode.Sleep);
            EngineHost.RunFrame();
            // Starting from Idle means the AppControl awaited below can only come from the
            // on-start setter once the band connects.
            modes.SetIdle();
            Sim.SIM_addToy(2, "FB-TEST", -40);
            Adapter.Connect();
            RunUntil(() => modes.CurrentSystemMode == SystemMode.AppControl, "app control on connect");

            trigger.StartCondition();
            RunUntil(() => modes.CurrentSystemMode == SystemMode.CombatTraining, "the mode set on the condition");

            // Pausing the engine is how this test backgrounds the app; the background setter then
            // puts the band to Sleep.
            EngineHost.SetPaused(true);
            RunUntil(() => modes.CurrentSystemMode == SystemMode.Sleep, "sleep when backgrounded");
            Assert.Equal("sleep", Sim.Get("mode"));
        }

        [Fact]
        public void UnlockedPlayModesAreSavedOnTheBandReadBackAndTracked()
        {
            ConnectedCore();
            var playModes = Make<ForceBandPlayModeChangeAdapterBehaviour>("_supportedPlayModes", new[] { PlayMode.Novice, PlayMode.Gunner, PlayMode.Marksman, PlayMode.General, PlayMode.MastersTraining });
            Make<ForceBandPlayModeConfigSaverBehaviour>();
            var trigger = Make<StartManuallyConditionBehaviour>();
            Make<UnlockPlayModesOnConditionBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { trigger });
            var unlocked = Make<PlayModesUnlockedActiveConditionBehaviour>();
            var changes = new List<PlayMode>();
            // Subscribed before any frame runs, so every change is captured; a count of one after
            // the menu change means unlocking and reading back raised no change of their own.
            playModes.PlayModeChanged += (sender, e) => changes.Add(e.CurrentPlayMode);
            EngineHost.RunFrame();

            trigger.StartCondition();
            // The write is counted right after StartCondition returns, so saving happens within
            // that call, exactly once.
            Assert.Equal(1, Sim.SIM_receivedCount("fwconfigwrite"));
            // Made after the write, so its Start, run by the frames inside RunUntil, reads back
            // what was saved.
            Make<RequestUnlockedPlayModesOnStartBehaviour>();
            RunUntil(() => unlocked.IsMet, "the unlocked modes");

            Sim.SIM_set("item", "forceawareness");
            RunUntil(() => changes.Count == 1, "the menu change");
            Assert.Equal(PlayMode.ForceAwareness, playModes.CurrentPlayMode);
        }
    }
}
