/*
 * Sends simulated band gestures, button presses, editor keys and streamed roll commands through
 * the gesture adapters, then checks how many times each reporter fires. Each reporter made through
 * Counted gets a zero entry in a shared dictionary, and its Reported event increments that entry,
 * so every test reads its tallies from one place. Gesture sends one simulated gesture, then runs
 * frames until the named reporter's tally reaches the expected total, so each assertion lines up
 * with the frame the report lands on. The last two tests stream roll commands from the connected
 * band and compare them with the accumulated heading, the accumulated speed and the turn sweep.
 */
using System;
using System.Collections.Generic;
using Behaviours;
using Cameras;
using Connection;
using Connection.Behaviours;
using Drive;
using Gestures;
using Gestures.Behaviours;
using ModulePresentationV2;
using Scripts.Connection;
using Scripts.Drive;
using Scripts.ForceTraining;
using Scripts.Gestures.Behaviours;
using Scripts.UI;
using Animations;
using ConditionsV2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Gameplay
{
    public class GestureReporterTests : EngineTest
    {
        /// <summary>
        /// Report tally per reporter. The increment in Counted reads the entry before writing it,
        /// so the key must be seeded at zero first, or the first report would throw.
        /// </summary>
        private readonly Dictionary<AbstractMonitorBehaviour, int> _reports = new Dictionary<AbstractMonitorBehaviour, int>();

        /// <summary>
        /// Makes the reporter with the given field values, seeds its tally and subscribes before
        /// any frame runs, so no early report is missed.
        /// </summary>
        private T Counted<T>(params object[] fields) where T : AbstractMonitorBehaviour
        {
            var reporter = Make<T>(fields);
            _reports[reporter] = 0;
            reporter.Reported += (sender, e) => _reports[reporter]++;
            return reporter;
        }

        private void Gesture(string type, AbstractMonitorBehaviour reporter, int reports)
        {
            Sim.SIM_gesture(type);
            // The target is a running total, not a delta. After one push, passing 2 waits for the
            // second report, not for two more.
            RunUntil(() => _reports[reporter] == reports, type);
        }

        [Fact]
        public void BandGesturesAndButtonsAreReportedByTheirReportersWhileEnabled()
        {
            // Runs as a phone player. The next test leaves the platform unset and drives similar
            // reporters from keys and an input button instead.
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            var connection = GameplayScene.ConnectedBand();
            Make<ForceBandGestureAdapterBehaviour>("_connectionAdapter", connection);
            Make<ForceBandButtonPressAdapterBehaviour>();
            var push = Counted<ForcePushGestureReporterBehaviour>();
            var pull = Counted<ForcePullGestureReporterBehaviour>();
            var stop = Counted<ForceStopGestureReporterBehaviour>();
            var selected = Counted<ReportOnSelectedGestureReporter>("_expectedGesture", GestureType.ForcePush);
            var button = Counted<ForceBandButtonMonitorBehaviour>();
            var delayed = Counted<DelayGestureReporterBehaviour>();
            // The clock starts before the gestures. The delayed reporter's one report is asserted
            // to land 5 to 5.1 seconds after this point.
            var start = Time.time;
            EngineHost.RunFrames(15);

            Gesture("forcepush", push, 1);
            Gesture("forcepush", push, 2);
            // Two quick pushes give the push reporter two reports but the selected-gesture
            // reporter only one. After 13 more frames, a third push reaches it again and takes it
            // to 2.
            Assert.Equal(1, _reports[selected]);
            EngineHost.RunFrames(13);
            Gesture("forcepush", push, 3);
            Assert.Equal(2, _reports[selected]);
            Gesture("forcepull", pull, 1);
            Gesture("handdropped", stop, 1);
            // With push disabled, the next push still reaches the selected reporter, taking it to
            // 3. The push tally stays at 3, as the array check below confirms.
            push.GestureEnabled = false;
            EngineHost.RunFrames(13);
            Gesture("forcepush", selected, 3);
            Sim.SIM_pressButton("click");
            RunUntil(() => _reports[button] == 1, "the button");

            // The order is push, pull, stop, delayed. Even after every gesture and the button
            // press, the delayed reporter has not fired yet.
            Assert.Equal(new[] { 3, 1, 1, 0 }, new[] { _reports[push], _reports[pull], _reports[stop], _reports[delayed] });
            RunUntil(() => _reports[delayed] == 1, "the delayed report");
            // The window is measured from the start recorded before the gestures, so all the
            // frames run above count toward its five seconds.
            Assert.InRange(Time.time - start, 5f, 5.1f);
        }

        [Fact]
        public void InTheEditorArrowKeysThatStartADriveStandInForPushAndStopAndButtonsForTheBandButton()
        {
            Make<CameraProviderBehaviour>("_gameCamera", Make<Camera>());
            Make<ForceBandRollCommandStreamingAdapterBehaviour>();
            Make<KeyboardInputMockRollCommandStreamingAdapterBehaviour>();
            Make<ForceBandGestureAdapterBehaviour>("_connectionAdapter", GameplayScene.ConnectedBand());
            Make<Scripts.Connection.Behaviours.ForceBandButtonAdapterBehaviour>();
            var push = Counted<ForcePushGestureReporterBehaviour>();
            var stop = Counted<ForceStopGestureReporterBehaviour>();
            var button = Counted<ForceBandButtonPushedReporter>();
            var virtualButton = Counted<ButtonGestureReporterBehaviour>();
            EngineHost.RunFrame();
            // Clears any stop reported during the start-up frame, so that only the stop that
            // follows the key release is counted.
            _reports[stop] = 0;

            // Holding the up arrow for three frames should give one push. Releasing it should give
            // one stop, as the tallies at the end assert.
            EngineHost.PressKey(KeyCode.UpArrow);
            EngineHost.RunFrames(3);
            EngineHost.ReleaseKey(KeyCode.UpArrow);
            EngineHost.RunFrames(3);
            // The Jump input button stands in for the band button.
            EngineHost.PressButton("Jump");
            EngineHost.RunFrames(2);
            virtualButton.Report();
            virtualButton.GestureEnabled = false;
            // This second Report comes after GestureEnabled goes false and must not count, which
            // leaves the virtual button at one.
            virtualButton.Report();

            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { _reports[push], _reports[stop], _reports[button], _reports[virtualButton] });
        }
    
        [Fact]
        public void TheBandsRollHeadingAndSpeedAreMeasuredIntoReportsAndTheAccumulatorsStartOverWithStreaming()
        {
            GameplayScene.ConnectedBand();
            Make<ForceBandStreamingAdapterBehaviour>();
            var roll = Make<ForceBandRollCommandStreamingAdapterBehaviour>();
            var streaming = Make<StartStreamingOnStartListeningCalledBehaviour>();
            // Thresholds in use: a hand report for each 10 degrees of accumulated heading, a speed
            // report for each 0.1 of accumulated speed, and 0.55 as the side reporter's minimum
            // speed.
            var hand = Counted<HandMovementGestureReporterBehaviour>("_streamingStarted", streaming, "_reportThreshold", 10.0);
            var speed = Counted<ChangeSpeedGestureReporterBehaviour>("_streamingStarted", streaming, "_reportThreshold", 0.1);
            var side = Counted<PlaceHandAtYourSideGestureReporterBehaviour>("_minSpeed", 0.55);
            var driving = Counted<ForceBandDrivingGestureReporter>();
            var headingText = Make<Text>();
            Make<UpdateTextOnHeadingAccumulatedBehaviour>("_textField", headingText, "_movementReporter", hand);
            var commands = new List<RollCommandEventArgs>();
            roll.RollCommandReceived += (sender, e) => commands.Add(e);
            EngineHost.RunFrame();

            roll.StartListening();
            streaming.StartListening();
            // Waits for three hand reports and at least one speed report.
            RunUntil(() => _reports[hand] == 3 && _reports[speed] >= 1, "three hand movements");
            var last = commands[commands.Count - 1];
            // Three reports at a 10-degree threshold mean the heading moved at least 30 degrees.
            // Example: 35 degrees of movement gives three reports and leaves 5 degrees in the
            // accumulator, inside the 0 to 10 range asserted next.
            Assert.InRange(last.Heading - commands[0].Heading, 30.0, 40.0);
            Assert.InRange(hand.AccumulatedHeading, 0.0, 10.0);
            // The driving reporter fires once per roll command. The side reporter fires once per
            // command slower than 0.55, which must be some of the commands but not all of them.
            Assert.Equal(commands.Count, _reports[driving]);
            Assert.Equal(commands.FindAll(c => c.Speed < 0.55).Count, _reports[side]);
            Assert.InRange(_reports[side], 1, commands.Count - 1);
            EngineHost.RunFrame();
            // One more frame lets the heading text catch up with the accumulator.
            Assert.Equal(hand.AccumulatedHeading.ToString(), headingText.text);

            // Calling StartListening again on the streaming starter resets both accumulators to
            // zero.
            streaming.StartListening();
            Assert.Equal(0.0, hand.AccumulatedHeading);
            Assert.Equal(0.0, speed.AccumulatedSpeed);
        }

        [Theory]
        [InlineData(ForceTurnGestureModuleBehaviour.Handedness.Right, "right", 1)]
        [InlineData(ForceTurnGestureModuleBehaviour.Handedness.Left, "left", 0)]
        public void TheForceTurnModuleCuesTheHandsTurnAndEndsOnceTheWristSweepsPastTheAngleThatWay(ForceTurnGestureModuleBehaviour.Handedness hand, string trigger, int ended)
        {
            // Fixes the device attitude at identity, so the gyro-adjusted heading starts from a
            // known orientation.
            EngineHost.SetGyroAttitude(Quaternion.identity);
            GameplayScene.ConnectedBand();
            Make<ForceBandStreamingAdapterBehaviour>();
            var roll = Make<ForceBandRollCommandStreamingAdapterBehaviour>();
            Make<GyroAdjustedHeadingProviderBehaviour>();
            var view = EngineHost.CreatePrefab("ForceTurn");
            var controller = ComponentsHost.CreateAnimatorController("Turn");
            ComponentsHost.AddState(controller, "Idle");
            ComponentsHost.AddState(controller, "left");
            ComponentsHost.AddState(controller, "right");
            // A null source state makes each trigger work from any state, so the module's start
            // trigger moves Idle straight to the matching hand's state.
            ComponentsHost.AddTriggerTransition(controller, null, "left", "left");
            ComponentsHost.AddTriggerTransition(controller, null, "right", "right");
            var animator = view.AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            var turn = Add<TurnGestureReporterBehaviour>(view);
            Add<ForceTurnGestureModuleBehaviour>(view, "_messageText", view.AddComponent<Text>(), "_turnGesture", turn,
                "_setAnimationTriggerOnStartBehaviour", Add<SetAnimationTriggerOnStartBehaviour>(view, "_animator", animator),
                "_endConditions", new AbstractActiveConditionBehaviour[] { Add<MonitorReportedConditionBehaviour>(view, "_monitor", turn) });
            // The factory needs a 20-degree sweep in the chosen hand's direction before the
            // module's end condition is met.
            var factory = Make<ForceTurnGestureModuleFactory>("_viewPrefab", view.GetComponent<ForceTurnGestureModuleBehaviour>(),
                "_handedness", hand, "_requiredSweepAngle", 20f, "_message", "Turn your wrist");
            var ends = 0;
            factory.Ended += (sender, e) => ends++;
            var commands = new List<RollCommandEventArgs>();
            roll.RollCommandReceived += (sender, e) => commands.Add(e);

            factory.Show();
            EngineHost.RunFrames(2);
            var shown = UnityEngine.Object.FindObjectOfType<ForceTurnGestureModuleBehaviour>();
            Assert.Equal("Turn your wrist", shown.GetComponent<Text>().text);
            // The animator state shows that the start trigger matched the handedness.
            Assert.True(shown.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(trigger));
            roll.StartListening();
            Make<StartStreamingOnStartListeningCalledBehaviour>().StartListening();
            // Waits up to 1.5 seconds. In the left-hand case nothing ends, so the whole wait
            // elapses.
            EngineHost.RunUntil(() => ends > 0, 1.5f);
            Assert.Equal(ended, ends);
            // When the module ends, the total recorded heading change is under 22 degrees, so it
            // ended soon after passing 20. The simulated heading rises, as the previous test
            // shows, so only the right-hand module sees its sweep.
            Assert.True(ended == 0 || commands[commands.Count - 1].Heading - commands[0].Heading < 22.0);
        }
    }
}
