/*
 * Tests the main menu's unlock, reveal and click-to-scene flow, plus the switches and dev options
 * that read and write the unlock masks kept in PlayerPrefs. MainMenuWith assembles one menu item
 * together with its camera, unlock queue, click handler and scene loader. Each test then runs
 * frames through EngineHost and checks the item's UI, the camera and the active scene. The unlock
 * state is the int under "MainMenuUnlockStatus", so a test that writes it before building the menu
 * decides what the item finds on its first frame.
 */
using System.Collections.Generic;
using System.Linq;
using AppWorkflow;
using Assets.Scripts.UI;
using Scripts.FirstTimeUserExperience;
using Scripts.SoundEffects;
using Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities;
using Xunit;

namespace Tests.AppFlow
{
    public class MenuTests : AppFlowTest
    {
        /// <summary>
        /// Builds a clip of the given length in seconds whose curve holds localScale.x at 1 from
        /// start to end, so playing it takes that long without changing anything visible; the menu
        /// uses 0.5 s for unlocking and 0.3 s for clicking.
        /// </summary>
        private static AnimationClip Clip(float length)
        {
            var clip = new AnimationClip();
            // An empty relative path binds the curve to the object the clip plays on.
            clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", AnimationCurve.Linear(0f, 1f, length, 1f));
            return clip;
        }

        /// <summary>
        /// The main menu with one hex item far from the camera: the camera, the unlock queue, the
        /// click handler, and a loader for the item's scene.
        /// </summary>
        private static MainMenuItemBehaviour MainMenuWith(MainMenuItemMask menuItem, out PanningCameraBehaviour camera)
        {
            new GameObject("CoreApp").AddComponent<SytavanProductionStateProvider>();
            Make<UISounds>("_soundSource", new GameObject("UISoundSource").AddComponent<AudioSource>());
            camera = Make<PanningCameraBehaviour>();
            var unlocker = Make<PanToThenAnimateQueueBehaviour>("_camera", camera, "_animationClip", Clip(0.5f));
            // The activate sound gets a bank holding one silent mono clip of 4410 samples at 44100
            // Hz, which is 0.1 s long, set through private fields.
            var clip = new BankedClip();
            SetField(clip, "_clip", AudioClip.Create("Activate", 4410, 1, 44100, false));
            var bank = new AudioBank();
            SetField(bank, "_clips", new List<BankedClip> { clip });
            var sound = Make<BankedAudioSourceBehaviour>("_source", new GameObject("ActivateSoundSource").AddComponent<AudioSource>(), "_bank", bank);
            // The click handler links the unlock queue, the camera it pans, the hex grid, the
            // push-away effect, the 0.3 s click animation and the activate sound.
            var handler = Make<MainMenuItemClickHandler>("_unlocker", unlocker, "_cameraMovement", camera, "_hexagons", Make<HexagonGridBehaviour>(),
                "_pusher", Make<PushAwayBehaviour>(), "_clickAnimation", Clip(0.3f), "_menuItemActivateSound", sound);
            var itemObject = new GameObject(menuItem.ToString());
            // The item sits 300 units along x, away from the camera, so reaching it needs a pan;
            // the first test checks that the camera ends at x = 300.
            itemObject.transform.localPosition = new Vector3(300f, 0f, 0f);
            var activated = Add<MonitorReportedBehaviour>(itemObject);
            // When the item's activation monitor reports, this loader opens the scene named after
            // the mask, for example "Settings"; the empty scene registered next lets that load
            // succeed.
            Make<LoadSceneOnMonitorReportedBehaviour>("_monitor", activated, "_sceneName", menuItem.ToString());
            EngineHost.RegisterScene(menuItem.ToString(), () => { });
            // Separate locked and unlocked UI objects let ShowsUnlocked read the item's state from
            // which of them is active.
            return Add<MainMenuItemBehaviour>(itemObject, "_menuItemMask", menuItem, "_menuHandler", handler, "_menuUnlocker", unlocker,
                "_animator", itemObject.AddComponent<Animator>(), "_activateMonitor", activated,
                "_lockedUI", new GameObject("Locked"), "_unlockedUI", new GameObject("Unlocked"));
        }

        private static bool ShowsUnlocked(MainMenuItemBehaviour item)
        {
            // True only when the unlocked UI is active and the locked UI is not; any other mix
            // counts as not unlocked.
            return ((GameObject)GetField(item, "_unlockedUI")).activeSelf && !((GameObject)GetField(item, "_lockedUI")).activeSelf;
        }

        /// <summary>
        /// With no prefs written, Settings already shows unlocked on the first frame, so the test
        /// depends on Settings being in the starting mask.
        /// </summary>
        [Fact]
        public void ClickingAnUnlockedItemPansToItPressesItThenOpensItsScene()
        {
            PanningCameraBehaviour camera;
            var item = MainMenuWith(MainMenuItemMask.Settings, out camera);
            EngineHost.RunFrame();
            Assert.True(ShowsUnlocked(item));

            item.Clicked();
            EngineHost.RunFrame();
            // One frame after the click the camera is already panning, before any scene has
            // loaded.
            Assert.True(camera.IsMoving);
            RunUntil(() => SceneManager.GetActiveScene().name == "Settings", "the Settings scene");

            // Precision 0 compares the values rounded to whole units.
            Assert.Equal(300f, camera.transform.localPosition.x, 0);
        }

        [Fact]
        public void ANewlyUnlockedItemIsShownLockedUntilTheCameraReachesItThenPlaysItsUnlockOnce()
        {
            // The vault bit is set in the saved mask before the menu exists, so the item has to
            // catch up on its own on the first frame.
            PlayerPrefs.SetInt("MainMenuUnlockStatus", (int)(MainMenuItemMask.Settings | MainMenuItemMask.HolocronVault));
            PanningCameraBehaviour camera;
            var item = MainMenuWith(MainMenuItemMask.HolocronVault, out camera);
            EngineHost.RunFrame();

            // The camera pans to the item while it still shows locked; the unlocked UI appears
            // only after the camera stops, and the reveal flag follows.
            Assert.True(camera.IsMoving);
            Assert.False(ShowsUnlocked(item));
            RunUntil(() => ShowsUnlocked(item), "the unlock animation");
            Assert.False(camera.IsMoving);
            RunUntil(() => item.WasRevealed, "the item revealed");
        }

        [Fact]
        public void LockSwitchesWriteTheUnlockBitsAndShowTheSavedState()
        {
            new GameObject("CoreApp").AddComponent<SytavanProductionStateProvider>();
            var unlockVault = Make<MonitorReportedBehaviour>();
            Make<SetMainMenuItemLockStatusOnMonitorReportedBehaviour>("_monitor", unlockVault, "_menuItem", MainMenuItemMask.HolocronVault);
            var armorySwitch = Make<Slider>();
            Make<SetMainMenuItemLockStatusOnToggleChangedBehaviour>("_toggle", armorySwitch, "_menuItem", MainMenuItemMask.Armory);
            var trainingSwitch = Make<Slider>();
            Make<SetMainMenuItemToggleOnStartBehaviour>("_toggle", trainingSwitch, "_menuItem", MainMenuItemMask.ForceTraining);
            // ForceControl is set as unlocked on Start, HolocronVault by the report, and Armory by
            // its switch.
            Make<SetMenuItemLockStatusOnStartBehaviour>("_maskIndex", MainMenuItemMask.ForceControl, "_isUnlocked", true);
            var vaultUnlocked = Make<MainMenuItemUnlockedPassiveConditionBehaviour>("_menuItem", MainMenuItemMask.HolocronVault);
            EngineHost.RunFrame();
            // The training switch reads 1 on the first frame because ForceTraining is already set
            // in the starting mask.
            Assert.Equal(1f, trainingSwitch.value);
            Assert.False(vaultUnlocked.IsMet);

            unlockVault.Report();
            // Moving the slider to 1 sets the Armory bit; 0 clears it again, as the last assert
            // shows.
            armorySwitch.value = 1f;
            Assert.True(vaultUnlocked.IsMet);
            // DevOptions, ForceTraining and Settings are written by none of the parts built here,
            // so they come from the mask's starting value.
            var all = MainMenuItemMask.DevOptions | MainMenuItemMask.ForceTraining | MainMenuItemMask.Settings | MainMenuItemMask.ForceControl | MainMenuItemMask.HolocronVault | MainMenuItemMask.Armory;
            Assert.Equal((int)all, PlayerPrefs.GetInt("MainMenuUnlockStatus"));

            armorySwitch.value = 0f;
            // all & ~Armory clears only the Armory bit and leaves every other bit as it was.
            Assert.Equal((int)(all & ~MainMenuItemMask.Armory), PlayerPrefs.GetInt("MainMenuUnlockStatus"));
        }

        [Fact]
        public void DevOptionsUnlockEverythingResetProgressLogTheMasksAndWipeThePrefs()
        {
            new GameObject("CoreApp").AddComponent<SytavanProductionStateProvider>();
            var devOptions = Make<DevOptionScript>();
            // The mock pref manager is built with mocking on, so the condition holds before any
            // click.
            var mockInEditor = Make<ShouldAllowMockingInEditorPassiveConditionBehaviour>("_mockPrefManager", Make<EditorMockPrefManagerBehaviour>("_shouldMockInEditor", true));
            var unlockAll = MakeButton("UnlockAll");
            unlockAll.GetComponent<Button>().onClick.AddListener(devOptions.UnlockAll);
            var reset = MakeButton("ResetProgress");
            reset.GetComponent<Button>().onClick.AddListener(devOptions.ResetProgress);
            var wipe = MakeButton("ClearPrefs");
            wipe.GetComponent<Button>().onClick.AddListener(Make<ClearPlayerPrefsBehaviour>().ClearPlayerPrefs);
            Assert.True(mockInEditor.IsMet);

            Click(unlockAll);
            // -1 has every bit set in two's complement, so each of the four masks reads every flag
            // as set.
            Assert.Equal(new[] { -1, -1, -1, -1 }, new[] { "TutorialMenuUnlockStatus", "MainMenuUnlockStatus", "MainMenuRevealStatus", "FTUEUnlockStatus" }.Select(key => PlayerPrefs.GetInt(key)));
            Click(reset);
            // After the reset, pressing W and running a frame makes the dev options log both
            // masks, which now hold only ForceTraining and Settings for the menu and 0 for FTUE.
            EngineHost.PressKey(KeyCode.W);
            EngineHost.RunFrame();
            Assert.Contains(EngineHost.Log, entry => entry.Value == "MainMenu Unlock Flags = ForceTraining, Settings");
            Assert.Contains(EngineHost.Log, entry => entry.Value == "FTUE Flags = 0");

            Click(wipe);
            // Wiping the prefs also removes the mock flag, so the mocking condition no longer
            // holds.
            Assert.False(PlayerPrefs.HasKey("ShouldMockInEditor"));
            Assert.False(mockInEditor.IsMet);
        }
    }
}
