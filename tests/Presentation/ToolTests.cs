/*
 * Checks three tools: the gyro recorder that turns a target with the phone's attitude and records
 * a clip, a key-driven walking character that keeps its height over the ground, and the device,
 * frame-rate and sign-in checks the app queries. Key taps go through Tap, which holds a key for
 * one frame and releases it over the next.
 */
using AssetCopier;
using DralaLin;
using GraphicsUtilities;
using GyroRecording;
using Servers;
using UnityEngine;
using Xunit;

namespace Tests.Presentation
{
    public class ToolTests : EngineTest
    {
        private static void Tap(KeyCode key)
        {
            EngineHost.PressKey(key);
            EngineHost.RunFrame();
            EngineHost.ReleaseKey(key);
            EngineHost.RunFrame();
        }

        [Fact]
        public void TheGyroRecorderTurnsItsTargetWithThePhoneRecordsATakeAndPutsTheTargetBack()
        {
            var recorder = new GameObject("Recorder");
            var mount = new GameObject("Mount").transform;
            mount.SetParent(recorder.transform);
            new GameObject("Controller").transform.SetParent(mount);
            var droid = new GameObject("Droid").transform;
            droid.rotation = Quaternion.Euler(0f, 45f, 0f);
            Add<GyroAnimationRecorder>(recorder, "targetObject", droid, "smoothness", 0.1f);
            EngineHost.RunFrame();

            // G switches the gyro control on here. The second G must put the droid back at its 45
            // degree yaw.
            Tap(KeyCode.G);
            var start = droid.rotation;
            // A 30 degree roll of the phone carries over to the droid, so after recording, its
            // rotation is 30 degrees from the one taken before the change.
            EngineHost.SetGyroAttitude(Quaternion.Euler(0f, 0f, 30f));
            Tap(KeyCode.R);
            EngineHost.RunFrames(25);
            Tap(KeyCode.R);

            Assert.Equal(30.0, ForceTests.Angle(start, droid.rotation), 1);
            // Stopping the recording with the second R saves the first clip, indexed 0, and logs
            // its name.
            Assert.Contains(EngineHost.Log, entry => entry.Value == "Animation clip saved as GyroAnimationClip0");
            Tap(KeyCode.G);
            Assert.Equal(0.0, ForceTests.Angle(Quaternion.Euler(0f, 45f, 0f), droid.rotation), 1);
        }

        [Fact]
        public void TheTestWalkerMovesWithItsKeysBlendsIntoARunAndKeepsItsHeightAboveTheGround()
        {
            Add<BoxCollider>(new GameObject("Ground")).size = new Vector3(100f, 1f, 100f);
            var walker = Make<TalretroCharacterControllerBehaviour>("_characterHeight", 1.5f, "_walkSpeed", 2f, "_runSpeed", 6f,
                "_walkForwardKey", KeyCode.W, "_walkBackwardKey", KeyCode.S, "_strafeLeftKey", KeyCode.A, "_strafeRightKey", KeyCode.D,
                "_runModifier", KeyCode.Space, "_usePhysics", true);
            // The walker starts 5 above the ground box, whose top is at 0.5. With a height of 1.5
            // it settles at y = 2, which the first position check expects.
            walker.transform.position = new Vector3(0f, 5f, 0f);

            EngineHost.PressKey(KeyCode.W);
            EngineHost.RunFrames(50);
            // After 50 frames at the walk speed of 2 it must be at z = 2, so these frames cover
            // one second.
            DriveTests.AssertNear(new Vector3(0f, 2f, 2f), walker.transform.position);
            EngineHost.PressKey(KeyCode.Space);
            EngineHost.RunFrames(100);

            Assert.Equal(1f, walker._runAmount);
            // With Space held, the run blend must reach 1. The window is 2 + 4 + 6 within 0.2: the
            // walked 2 plus the distance over the next 100 frames as the speed moves from 2 to 6
            // and holds there.
            Assert.InRange(walker.transform.position.z, 2f + 4f + 6f - 0.2f, 2f + 4f + 6f + 0.2f);
        }

        [Fact]
        public void DeviceHelpersAndAssetCopierConditionsAnswerForTheDeviceTheAppRunsOn()
        {
            var notAndroid = Make<IsNotAndroidAbstractPassiveConditionBehaviour>();
            Make<SetTargetFramerateOnAwakeBehaviour>("_targetFrameRate", 60);
            // On the default platform the device counts as powerful and not Android. The Android
            // switch flips both, and IsFourThree turns true only with a 1024 by 768 screen, a 4:3
            // ratio.
            Assert.True(DeviceHelpers.IsDevicePowerful());
            Assert.True(notAndroid.IsMet);
            Assert.Equal(60, Application.targetFrameRate);

            EngineHost.SetPlatform(RuntimePlatform.Android);
            Assert.False(DeviceHelpers.IsDevicePowerful());
            Assert.False(notAndroid.IsMet);
            Assert.False(DeviceHelpers.IsFourThree());
            EngineHost.SetScreenSize(1024, 768);
            Assert.True(DeviceHelpers.IsFourThree());

            // The account server is disposed at the end of the block. The condition must read
            // false before Authenticate and true once the sign-in completes.
            using (var accounts = new AccountServer { Username = "Luke" })
            {
                var auth = Make<SytavanAuth>("_authenticationUrl", accounts.Url);
                var signedIn = Make<IsAuthenticatedWithSytavanConditionBehaviour>();
                Assert.False(signedIn.IsMet);
                auth.Authenticate();
                RunUntil(() => auth.IsAuthenticated, "the sign-in");
                Assert.True(signedIn.IsMet);
            }
        }
    }
}
