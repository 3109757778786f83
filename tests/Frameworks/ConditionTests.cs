/*
 * Tests for the condition framework, each on objects made with Make or the Build helpers. Passive
 * conditions are checked for reversal and preconditions; active conditions are observed through
 * MetCodes, which collects the resolution codes of their Met events in order. Specific sources are
 * then driven one by one: dev options by build type, sign-in against a local AccountServer,
 * Bluetooth state changes, app pause and resume, the Android back key, a manual start, timers and
 * monitors.
 */
using System.Collections.Generic;
using Assets.Scripts.UI;
using Condition.Behaviours;
using ConditionsV2;
using Connection;
using Connection.Behaviours;
using ModulePresentationV2;
using Servers;
using SubtreePlugins.Presentation.Presentation;
using UnityEngine;
using Xunit;
using static Tests.Frameworks.Build;

namespace Tests.Frameworks
{
    public class ConditionTests : EngineTest
    {
        [Fact]
        public void APassiveConditionCanBeReversedAndHoldsOnlyWhileOneOfItsPreconditionsHolds()
        {
            // The platform is Android, so an iPhone check fails and its reversed twin holds.
            EngineHost.SetPlatform(RuntimePlatform.Android);
            var onIPhone = OnPlatform(RuntimePlatform.IPhonePlayer);
            var notOnIPhone = OnPlatform(RuntimePlatform.IPhonePlayer, true);

            Assert.False(onIPhone.IsMet);
            Assert.True(notOnIPhone.IsMet);
            // Condition gives the unreversed result, false here, while IsMet applies the reverse.
            Assert.False(notOnIPhone.Condition.IsMet);
            // Preconditions are one false and one true, and the condition is met: one holding
            // precondition is enough.
            Assert.True(OnPlatform(RuntimePlatform.Android, false, onIPhone, notOnIPhone).IsMet);
            Assert.False(OnPlatform(RuntimePlatform.Android, false, onIPhone).IsMet);
        }

        [Fact]
        public void AnActiveConditionReportsItsInspectorResolutionOnlyWhileAPreconditionHolds()
        {
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            // Its precondition needs Android while the platform is iPhone, so the first
            // StartCondition raises no Met.
            var condition = Make<StartManuallyConditionBehaviour>("_resolution", ConditionResolution.Clicked, "_preconditions", new AbstractPassiveConditionBehaviour[] { OnPlatform(RuntimePlatform.Android) });
            var codes = MetCodes(condition);

            condition.StartCondition();
            Assert.Empty(codes);

            EngineHost.SetPlatform(RuntimePlatform.Android);
            condition.StartCondition();
            Assert.Equal(new[] { (int)ConditionResolution.Clicked }, codes);
        }

        [Theory]
        [InlineData(true, true, true)]
        [InlineData(true, false, false)]
        [InlineData(false, true, false)]
        public void DevOptionsAreOnOnlyInADebugBuildThatEnablesThem(bool debugBuild, bool enabled, bool expected)
        {
            // Dev options are expected only when the build is a debug build and the provider
            // enables them.
            EngineHost.SetDebugBuild(debugBuild);
            Make<SytavanProductionStateProvider>("_enableDevOptions", enabled);
            Assert.Equal(expected, Make<DevOptionsEnabledPassiveConditionBehaviour>().IsMet);
        }

        [Fact]
        public void AReportSignsInAndTheAuthConditionsFollowTheSignInState()
        {
            using (var server = new AccountServer { Username = "Rey" })
            {
                Make<SytavanAuth>("_authenticationUrl", server.Url + "signin");
                var signIn = Make<MonitorReportedBehaviour>();
                Make<AuthenticateWithSytavanOnMonitorReportedBehaviour>("_reporter", signIn);
                // The two conditions differ only in _signedOut: one reports sign-in, the other a
                // refused or lost sign-in.
                var signedIn = MetCodes(Make<AuthenticatedWithSytavanActiveConditionBehaviour>("_signedOut", false));
                var signedOut = MetCodes(Make<AuthenticatedWithSytavanActiveConditionBehaviour>("_signedOut", true));
                var isAuthenticated = new IsAuthenticatedWithSytavanCondition();

                signIn.Report();
                RunUntil(() => signedIn.Count == 1, "the sign-in");
                Assert.True(isAuthenticated.IsMet);
                Assert.Empty(signedOut);

                // With no username the server refuses the next sign-in, which meets only the
                // signed-out condition.
                server.Username = null;
                signIn.Report();
                RunUntil(() => signedOut.Count == 1, "the refused sign-in");
                Assert.False(isAuthenticated.IsMet);
                Assert.Single(signedIn);
            }
        }

        [Fact]
        public void TheBluetoothConditionIsMetEachTimeTheAdapterReportsAChangeToTheExpectedState()
        {
            var adapter = Make<BluetoothStateDetectionAdapterBehaviour>();
            var turnedOn = MetCodes(Make<BluetoothStateChangedActiveConditionBehaviour>("_expectedState", BluetoothState.On));
            // Making the adapter starts the SDK singleton that Reset cleared.
            Assert.NotNull(Sytavan.ToyBox.Instance);

            // The states go On, Off, On, and each is awaited before the next; two reports of On
            // give two Met events.
            foreach (var on in new[] { 1, 0, 1 })
            {
                Sim.SIM_setBluetooth(on);
                adapter.RequestBluetoothState();
                RunUntil(() => adapter.CurrentState == (on == 1 ? BluetoothState.On : BluetoothState.Off), "the Bluetooth state");
            }

            Assert.Equal(2, turnedOn.Count);
        }

        [Fact]
        public void PausingAndResumingTheAppMeetTheBackgroundedAndResumedConditions()
        {
            var lifecycle = Make<BackgroundedMonitorBehaviour>();
            var backgrounded = MetCodes(Make<OnAppBackgroundedConditionBehaviour>("_lifecycleMonitor", lifecycle));
            var resumed = MetCodes(Make<OnAppResumedConditionBehaviour>("_lifecycleMonitor", lifecycle));

            // Pausing meets only the backgrounded condition; resuming then meets only the resumed
            // one.
            EngineHost.SetPaused(true);
            Assert.Single(backgrounded);
            Assert.Empty(resumed);

            EngineHost.SetPaused(false);
            Assert.Single(backgrounded);
            Assert.Single(resumed);
        }

        [Fact]
        public void TheAndroidBackKeyMeetsTheBackButtonCondition()
        {
            var back = MetCodes(Make<OnAndroidBackButtonPressedConditionBehaviour>("_resolution", ConditionResolution.BackClicked));
            // A frame runs first so the condition is started before the key goes down.
            EngineHost.RunFrame();

            EngineHost.PressKey(KeyCode.Escape);
            // The key is held for two frames and then released, yet only one Met is expected.
            EngineHost.RunFrames(2);
            EngineHost.ReleaseKey(KeyCode.Escape);
            EngineHost.RunFrame();

            Assert.Equal(new[] { (int)ConditionResolution.BackClicked }, back);
        }

        [Fact]
        public void AManualStartConditionIsMetByItsStarterOnStart()
        {
            var condition = Make<StartManuallyConditionBehaviour>();
            var codes = MetCodes(condition);
            Make<StartManualConditionOnStartBehaviour>("_startManuallyCondition", condition);
            Assert.Empty(codes);

            // The starter acts in its Start, so the condition is met only once a frame runs.
            EngineHost.RunFrame();
            Assert.Single(codes);
        }

        [Fact]
        public void ATimerConditionIsMetWhenItsTimeRunsOut()
        {
            var timer = Make<TimerBehaviour>();
            var expired = MetCodes(Make<OnTimerExpiredConditionBehaviour>("_timer", timer, "_time", 1f, "_resolution", ConditionResolution.TimerExpired));

            RunUntil(() => expired.Count > 0, "the timer");
            // Time starts at zero after Reset, so a one-second timer should fire within two frame
            // steps after one second.
            Assert.InRange(Time.time, 1f, 1f + 2 * EngineHost.FrameStep);
            Assert.Equal(new[] { (int)ConditionResolution.TimerExpired }, expired);
        }

        [Fact]
        public void AReportStartsATimerOfARandomLengthWithinItsRangeWhoseEndIsReported()
        {
            var timer = Make<TimerBehaviour>();
            var trigger = Make<MonitorReportedBehaviour>();
            Make<StartTimerOnMonitorReported>("_minTime", 1f, "_maxTime", 1.5f, "_timer", timer, "_monitor", trigger);
            var ended = Make<MonitorReportedOnTimerEndedBehaviour>("_timer", timer);
            var endedAt = new List<float>();
            ended.Reported += (sender, e) => endedAt.Add(Time.time);

            // Ten frames first so the measured start is not zero.
            EngineHost.RunFrames(10);
            var start = Time.time;
            trigger.Report();
            RunUntil(() => endedAt.Count > 0, "the timer's end");
            // The random length lies between 1 and 1.5 seconds; two frame steps allow for the
            // frame on which the end is seen.
            Assert.InRange(endedAt[0] - start, 1f, 1.5f + 2 * EngineHost.FrameStep);
        }

        [Fact]
        public void AMonitorConditionIsMetOnEachReportUntilItIsDestroyed()
        {
            var monitor = Make<MonitorReportedBehaviour>();
            var condition = Make<MonitorReportedConditionBehaviour>("_monitor", monitor, "_resolution", ConditionResolution.ClickedOption2);
            var codes = MetCodes(condition);

            monitor.Report();
            monitor.Report();
            // Each report meets the condition once, and the test expects ClickedOption2 to arrive
            // as code 7.
            Assert.Equal(new[] { 7, 7 }, codes);

            Object.Destroy(condition);
            // Destroy takes effect at the end of a frame, so a frame runs before the report that
            // must be ignored.
            EngineHost.RunFrame();
            monitor.Report();
            Assert.Equal(2, codes.Count);
        }
    }
}
