/*
 * Covers platform-dependent start-up: Android permission requests and their answers, permission
 * reports when the app regains focus, the expansion-file download bridge, and the boot scene's
 * choice of first scene. Tests set the platform on the engine host before making behaviours, since
 * several read it as soon as they are made or started. RegisterBootScenes supplies the two scenes
 * the boot code can load. A last test checks that a reporter firing sets an animator trigger.
 */
using System.Collections.Generic;
using AppFlow;
using AppFlow.Behaviours;
using ButtonClickedMonitor;
using OBBDownloader;
using Permissions;
using Scripts.AppFlow.Behaviours;
using Scripts.Connection.Behaviours;
using Signalphire;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.BandFeatures
{
    public class PlatformTests : BandTest
    {
        /// <summary>
        /// Registers builders for both scene names so loading either one finishes and leaves that
        /// name as the active scene.
        /// </summary>
        private static void RegisterBootScenes()
        {
            EngineHost.RegisterScene("NewEntryPoint", () => new GameObject("CoreApp"));
            EngineHost.RegisterScene("OBBDownloaderScene", () => new GameObject("Downloader"));
        }

        [Fact]
        public void APermissionRequestIsAnsweredWithTheDeniedPermissions()
        {
            EngineHost.SetPlatform(RuntimePlatform.Android);
            var requester = Make<AndroidPermissionRequesterBehaviour>("_permissions",
                new List<AndroidPermissions> { AndroidPermissions.AccessCoarseLocation, AndroidPermissions.Camera });
            // With ExpectedState false, the condition is met when the answer to the request
            // reports denied permissions; before any request it is not met.
            var denied = new PermissionCallbackReceivedConditionTask { PermissionRequester = requester, ExpectedState = false };
            PermissionCallbackEventArgs answer = null;
            requester.PermissionCallbackReceived += (sender, e) => answer = e;
            Assert.False(denied.CheckCondition(null, null));

            requester.RequestPermissions();
            // Requests are not granted here, so after one frame both asked permissions come back
            // denied, in the order they were listed.
            EngineHost.RunFrame();
            Assert.True(denied.CheckCondition(null, null));
            Assert.Equal(new[] { AndroidPermissions.AccessCoarseLocation, AndroidPermissions.Camera }, answer.DeniedPermissions);
            Assert.True(requester.PermissionDeniedOnLastRequest(AndroidPermissions.Camera));
        }

        [Fact]
        public void LocationAndStorageChecksFailOnADeviceThatGrantsNothing()
        {
            EngineHost.SetPlatform(RuntimePlatform.Android);
            var location = Make<ReportLocationPermissionGrantedOnUnbackgroundedBehaviour>();
            var storage = Make<ReportStoragePermissionsGrantedOnUnbackgroundedBehaviour>();
            var reports = 0;
            location.Reported += (sender, e) => reports++;
            storage.Reported += (sender, e) => reports++;

            // Regaining focus with nothing granted raises no report from either behaviour, and
            // both permission conditions stay false.
            EngineHost.SetFocus(true);
            Assert.Equal(0, reports);
            Assert.False(new LocationPermissionGrantedConditionTask().CheckCondition(null, null));
            Assert.False(new StoragePermissionGrantedConditionTask().CheckCondition(null, null));
        }

        [Fact]
        public void OffAndroidEveryPermissionIsGrantedAndOnAndroidAGrantedRequestStaysGranted()
        {
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            var core = Core();
            Make<ExpectedConnectionStateTrackerBehaviour>();
            // On iPhone no permission step stands in the way, so setting the expected state to
            // Connected on Start is enough for the band to connect.
            Make<SetExpectedConnectionStateOnStartBehaviour>("_expectedConnectionState", ExpectedConnectionState.Connected);
            RunUntil(() => core.ForceBandToy != null, "the band to connect on Start");

            EngineHost.SetPlatform(RuntimePlatform.Android);
            var requester = Make<AndroidPermissionRequesterBehaviour>("_permissions", new List<AndroidPermissions> { AndroidPermissions.AccessCoarseLocation });
            var location = Make<ReportLocationPermissionGrantedOnUnbackgroundedBehaviour>();
            var reports = 0;
            location.Reported += (sender, e) => reports++;
            // Granting is switched on only for this one request and off again before focus
            // returns; the single report and the true condition show the earlier grant is kept.
            AndroidBuddy.Instance.GrantsRequests = true;
            requester.RequestPermissions();
            EngineHost.RunFrame();
            AndroidBuddy.Instance.GrantsRequests = false;
            EngineHost.SetFocus(true);
            Assert.Equal(1, reports);
            Assert.True(new LocationPermissionGrantedConditionTask().CheckCondition(null, null));
        }

        [Fact]
        public void TheExpansionDownloadStopsAtTheRefusedLicenceCheck()
        {
            EngineHost.SetPlatform(RuntimePlatform.Android);
            RegisterBootScenes();
            // The bridge is given a key and salt to pass on; the test checks only which Java calls
            // were made.
            var bridge = Make<AndroidOBBDownloaderBridgeBehaviour>("_base64PublicKey", "KEY", "_salt", new byte[] { 1, 2 });
            var camera = Make<Camera>();
            Make<SetCameraClearFlagOnObbDownloadBehaviour>("_camera", camera, "_clearFlagToSet", CameraClearFlags.SolidColor, "_obbDownloaderBridge", bridge);
            Make<OBBDownloaderPresentationBehaviour>("_progressBar", Make<Slider>(), "_obbDownloaderBridge", bridge);

            bridge.InitiateObbDownloading();
            // After ten frames the bridge has set the public key, checked whether the expansion
            // files were delivered and started the downloader service. The camera's clear flag has
            // changed, yet the entry scene has not loaded, which is where the refused licence
            // check leaves the flow.
            EngineHost.RunFrames(10);
            var calls = EngineHost.AndroidCalls;
            Assert.Contains("com.ixdenodev.obbdownloader.ObbDownloaderService.setBase64PublicKey", calls);
            Assert.Contains("com.ixdenodev.obbdownloader.ObbDownloaderService.expansionFilesDelivered", calls);
            Assert.Contains("com.ixdenodev.obbdownloader.OBBInitializer.StartOBBDownloaderService", calls);
            Assert.Equal(CameraClearFlags.SolidColor, camera.clearFlags);
            Assert.NotEqual("NewEntryPoint", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(RuntimePlatform.Android, "OBBDownloaderScene", true)]
        [InlineData(RuntimePlatform.IPhonePlayer, "NewEntryPoint", false)]
        public void TheBootSceneLoadsThePlatformsFirstScene(RuntimePlatform platform, string scene, bool androidObjectShown)
        {
            EngineHost.SetPlatform(platform);
            RegisterBootScenes();
            var androidOnly = new GameObject("AndroidOnly");
            Make<EnableObjectOnAndroidBehaviour>("_objectToEnable", androidOnly);
            // The Android-only object starts active and is checked before any frame, so the
            // enabling behaviour sets its active state as soon as it is made; the scene load needs
            // the two frames that follow.
            Make<LoadPlatformDependentLevelBehaviour>();
            Assert.Equal(androidObjectShown, androidOnly.activeSelf);

            EngineHost.RunFrames(2);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AReportSetsTheAnimatorTrigger()
        {
            // The controller moves from Idle to Pulse only on the Connected trigger, so reaching
            // Pulse shows the report set it.
            var controller = ComponentsHost.CreateAnimatorController("Badge");
            ComponentsHost.AddState(controller, "Idle");
            ComponentsHost.AddState(controller, "Pulse");
            ComponentsHost.AddTriggerTransition(controller, "Idle", "Pulse", "Connected");
            var animator = Make<Animator>();
            animator.runtimeAnimatorController = controller;
            var report = Make<SendReportBehaviour>();
            Make<SetAnimationTriggerOnReportedBehaviour>("_reporter", report, "_animator", animator, "_triggerName", "Connected");
            // The first frame lets the behaviours start before the report is sent; the second lets
            // the animator take the transition.
            EngineHost.RunFrame();

            report.SendReport();
            EngineHost.RunFrame();
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Pulse"));
        }
    }
}
