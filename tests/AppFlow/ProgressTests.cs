/*
 * Tests how first-run (FTUE) and tutorial progress bits are set by start, awake, condition and
 * report behaviours and saved as int masks under "FTUEUnlockStatus" and
 * "TutorialMenuUnlockStatus". It also tests how settings storages write boolean flags that the
 * tutorial conditions later read. Each test checks that its conditions are false before the
 * trigger, true after it, and, where there is one, compares the saved mask.
 */
using AppFlow.Conditions;
using Assets.Scripts.UI;
using ConditionsV2;
using Scripts.FirstTimeUserExperience;
using Scripts.ForceAwarenessInventory;
using Scripts.Settings.Persistence;
using Settings;
using Tutorials.Conditions;
using UnityEngine;
using Xunit;

namespace Tests.AppFlow
{
    public class ProgressTests : AppFlowTest
    {
        [Fact]
        public void AFirstRunStepMarkedOnStartIsCompleteUntilAnotherSceneClearsIt()
        {
            var setter = Make<SetFTUEProgressBehaviour>("_ftueStep", FTUEProgressMask.Connection);
            // The step is marked only on Start, so the condition stays false until the first frame
            // runs.
            Add<SetFTUEStepOnStartBehaviour>(setter.gameObject, "_ftueProgressSetter", setter, "_isCompleted", true);
            var connection = Make<IsFTUEStepCompleteConditionBehaviour>("_ftueStep", FTUEProgressMask.Connection);
            var email = Make<IsFTUEStepCompleteConditionBehaviour>("_ftueStep", FTUEProgressMask.EmailEntry);
            Assert.False(connection.IsMet);

            EngineHost.RunFrame();
            Assert.True(connection.IsMet);
            Assert.False(email.IsMet);
            // The mask holds only the Connection bit, so the stored int equals that single flag's
            // value.
            Assert.Equal((int)FTUEProgressMask.Connection, PlayerPrefs.GetInt("FTUEUnlockStatus"));

            // A second start behaviour for the same step with _isCompleted false stands in for a
            // later scene, and the next frame clears the bit.
            Make<SetFTUEStepOnStartBehaviour>("_ftueProgressSetter", Make<SetFTUEProgressBehaviour>("_ftueStep", FTUEProgressMask.Connection), "_isCompleted", false);
            EngineHost.RunFrame();
            Assert.False(connection.IsMet);
        }

        [Fact]
        public void TutorialsFinishedOnAwakeOnAConditionOrOnAReportAreSavedBesideTheDefaultHelpBit()
        {
            var finished = Make<MonitorReportedBehaviour>();
            Make<SetTutorialFinishedOnMonitorReportedBehaviour>("_tutorial", TutorialProgressMask.HolocronVault, "_monitor", finished);
            Make<SetTutorialFinishedOnAwakeBehaviour>("_tutorial", TutorialProgressMask.OpeningCinematic);
            Make<SetTutorialFinishedOnConditionMetBehaviour>("_startConditions", new AbstractActiveConditionBehaviour[] { Make<OnStartConditionBehaviour>() }, "_tutorial", TutorialProgressMask.Armory);
            var vault = Make<HasFinishedTutorialConditionBehaviour>("_tutorial", TutorialProgressMask.HolocronVault);
            var vaultStep = Make<TutorialStepCompletePassiveConditionBehaviour>("_tutorialStep", TutorialProgressMask.HolocronVault);
            EngineHost.RunFrame();
            // After the first frame the vault is still not finished, because only the monitor's
            // report sets it.
            Assert.False(vault.IsMet);

            finished.Report();

            Assert.True(vault.IsMet);
            Assert.True(vaultStep.IsMet);
            // Help is set by none of the behaviours built here, so it comes from the mask's
            // starting value; the other three bits come from awake, on-start and report.
            var expected = TutorialProgressMask.Help | TutorialProgressMask.HolocronVault | TutorialProgressMask.Armory | TutorialProgressMask.OpeningCinematic;
            Assert.Equal((int)expected, PlayerPrefs.GetInt("TutorialMenuUnlockStatus"));
        }

        [Fact]
        public void FlagsThatStoragesWriteUnderTheirKeysAreReadByTheTutorialConditions()
        {
            var finished = Make<MonitorReportedBehaviour>();
            var forceAwareness = Make<AbstractSettingsStorageBehaviour>("_defaultKey", "HasCompletedForceAwareness", "_defaultValue", true);
            // One report drives both storage writers, so all three conditions must switch from
            // false to true together.
            Make<SetHasCompletedForceAwarenessOnMonitorReportedBehaviour>("_monitor", finished, "_settingsStorage", forceAwareness);
            var droidControl = Make<AbstractSettingsStorageBehaviour>("_defaultKey", "HasCompletedDroidControl");
            Make<SetDefaultSettingsOnMonitorReportedBehaviour>("_monitor", finished, "_settingsStorage", droidControl);
            var conditions = new AbstractPassiveConditionBehaviour[]
            {
                Make<HasSeenForceAwarenessTutorialConditionBehaviour>(),
                Make<HasCompletedDroidControlConditionBehaviour>(),
                Make<PlayerPrefsBooleanConditionBehaviour>("_playerPrefsAdapter", droidControl, "_expectedValue", true)
            };
            Assert.All(conditions, condition => Assert.False(condition.IsMet));

            finished.Report();

            Assert.All(conditions, condition => Assert.True(condition.IsMet));
        }
    }
}
