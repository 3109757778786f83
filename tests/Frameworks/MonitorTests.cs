/*
 * Checks that monitor behaviours raise Reported when they are triggered, and that behaviours wired
 * to a monitor react to a report. The reactions covered are hiding and showing objects, clearing
 * text, opening a page, scaling, colour fading and pointer-driven animations. Each test builds its
 * objects in code, reports or sends a pointer event, advances frames through EngineHost, and then
 * asserts on the resulting state. Fade is public because TransitionTests imports it statically for
 * its gradients, and SnapView builds the scroll view that the snap monitor watches.
 */
using System.Collections.Generic;
using Assets.Scripts.Gestures;
using Assets.Scripts.UI;
using ModulePresentationV2;
using Monitors;
using Scripts.Effects;
using Scripts.Gestures.Behaviours;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Frameworks
{
    public class MonitorTests : EngineTest
    {
        /// <summary>
        /// Builds a two-key gradient that runs from one colour at time 0 to the other at time 1,
        /// with the alpha keys taken from each colour's own alpha. For example, Fade(Color.clear,
        /// Color.white) goes from alpha 0 to opaque white.
        /// </summary>
        public static Gradient Fade(Color from, Color to)
        {
            var gradient = new Gradient();
            gradient.SetKeys(new[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) }, new[] { new GradientAlphaKey(from.a, 0f), new GradientAlphaKey(to.a, 1f) });
            return gradient;
        }

        /// <summary>A scroll view of three items that snaps to its first item when it starts.</summary>
        private static ScrollViewSnapToBehaviour SnapView()
        {
            // Three RectTransform children give the snap behaviour items to snap between.
            var content = new GameObject("Content", typeof(RectTransform));
            for (var i = 0; i < 3; i++)
            {
                new GameObject("Item" + i, typeof(RectTransform)).transform.SetParent(content.transform);
            }

            var view = new GameObject("SnapView", typeof(RectTransform));
            // The arguments after the object pair field names with values. The names must match
            // the component's fields exactly as they are spelled.
            var scrollRect = Add<ScrollRect>(view, "m_Content", content.GetComponent<RectTransform>());
            // A linear 0-to-1 curve, so the snap's easing is a straight ramp.
            var strategy = Add<VelocitySnapToStrategyBehaviour>(view, "_animationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            return Add<ScrollViewSnapToBehaviour>(view, "_scrollRect", scrollRect, "_snapToStrategy", strategy);
        }

        /// <summary>
        /// Four monitors share one handler, and the final list shows which of them reported and in
        /// what order.
        /// </summary>
        [Fact]
        public void ReportersReportWhenCalledWhenASnapStartsAndWhenAnEnabledGestureHappens()
        {
            var called = Make<MonitorReportedBehaviour>();
            var passthrough = Make<TransitionPassthroughReporterBehaviour>();
            var gesture = Make<ButtonGestureReporterBehaviour>();
            var gestureMonitor = Make<GestureMonitorReportedBehaviour>("_gestureReporter", gesture);
            var snapStarted = Make<ReportOnSnapStartedBehaviour>("_snapTo", SnapView());
            var reports = new List<string>();
            foreach (var monitor in new AbstractMonitorBehaviour[] { called, passthrough, gestureMonitor, snapStarted })
            {
                // Records the reporting object's name. The expected list relies on each made
                // object being named after its component type.
                monitor.Reported += (sender, e) => reports.Add(((Component)sender).name);
            }

            called.Report();
            passthrough.SendReport();
            // The first gesture report happens while gestures are enabled, so the gesture monitor
            // passes it on.
            gesture.Report();
            gesture.GestureEnabled = false;
            // This report comes after gestures are disabled, so it must add nothing to the list.
            gesture.Report();
            // The snap only starts once the view has run its frames, so the snap monitor's report
            // lands last in the list.
            EngineHost.RunFrames(2);

            Assert.Equal(new[] { "MonitorReportedBehaviour", "TransitionPassthroughReporterBehaviour", "GestureMonitorReportedBehaviour", "ReportOnSnapStartedBehaviour" }, reports);
        }

        [Fact]
        public void AReportHidesAnObjectShowsAnotherForTwoSecondsClearsATextOpensAPageAndPlaysAScaleCurve()
        {
            var monitor = Make<MonitorReportedBehaviour>();
            var hidden = new GameObject("Hidden");
            var flashed = new GameObject("Flashed");
            // Starts inactive so the test can see the report show it.
            flashed.SetActive(false);
            var text = Make<Text>();
            text.text = "typed";
            Make<DisableObjectOnMonitorReportedBehaviour>("_monitor", monitor, "_object", hidden);
            Make<EnableThenDisableObjectOnMonitorReportedBehaviour>("_monitor", monitor, "_object", flashed);
            Make<ClearTextOnMonitorReportedBehaviour>("_monitor", monitor, "_text", text);
            Make<OpenWebpageOnMonitorReportedBehaviour>("_monitor", monitor, "_url", "https://help.example/band");
            // The scale curve falls from 2 at time 0 to 1 at time 1 and is played over 0.5 s. Just
            // after the report the scale is near 2, and it ends at 1.
            var scaled = Add<AnimateScaleOnMonitorBehaviour>(new GameObject("Scaled", typeof(RectTransform)), "_monitor", monitor, "_scaleAnimationCurve", AnimationCurve.Linear(0f, 2f, 1f, 1f), "_scaleTime", 0.5f);
            // A frame runs before the report so the new behaviours have started.
            EngineHost.RunFrame();

            monitor.Report();
            // Marks the report time so the length of the two-second showing can be measured.
            var reportedAt = Time.time;
            EngineHost.RunFrame();
            Assert.False(hidden.activeSelf);
            Assert.True(flashed.activeSelf);
            Assert.Equal(string.Empty, text.text);
            Assert.Equal(new[] { "https://help.example/band" }, EngineHost.OpenedUrls);
            // After a single frame the curve has barely moved from its starting value of 2.
            Assert.True(scaled.transform.localScale.x > 1.9f);

            RunUntil(() => !flashed.activeSelf, "the shown object to hide again");
            // The hide must come no earlier than 2 s after the report, with up to two frame steps
            // of lag allowed.
            Assert.InRange(Time.time - reportedAt, 2f, 2f + 2 * EngineHost.FrameStep);
            // The 0.5 s scale animation finished well before the 2 s mark, so the scale rests at
            // the curve's end value of 1.
            Assert.Equal(Vector3.one, scaled.transform.localScale);
        }

        [Fact]
        public void TheColourAnimatorsPlayOnlyOnceEveryMonitorHasReported()
        {
            var first = Make<MonitorReportedBehaviour>();
            var second = Make<MonitorReportedBehaviour>();
            var sprite = Make<SpriteRenderer>();
            // The gradient runs red to green over 0.2 s.
            var animator = Make<SpriteRendererListColorAnimatorBehaviour>("_gradient", Fade(Color.red, Color.green), "_sprites", new[] { sprite }, "_animationDuration", 0.2f, "_endValue", 1f);
            Make<PlaySpriteRendererListColorAnimatorOnMonitorReportedBehaviour>("_monitors", new AbstractMonitorBehaviour[] { first, second }, "_animators", new[] { animator });

            first.Report();
            EngineHost.RunFrames(5);
            // The sprite keeps its default white while only one of the two monitors has reported.
            Assert.Equal(Color.white, sprite.color);

            second.Report();
            EngineHost.RunFrames(5);
            // Once both monitors have reported, five frames are enough to move the colour off
            // white.
            Assert.NotEqual(Color.white, sprite.color);
        }

        [Fact]
        public void PointerDownPlaysTheDownAnimationAndPointerUpStopsItAndPlaysTheUpAnimation()
        {
            var button = Make<Button>();
            var down = Add<ReportOnPointerDownBehaviour>(button.gameObject);
            var up = Add<ReportOnPointerUpBehaviour>(button.gameObject);
            // The press curve scales from 1 down to 0.5 over 1 s, and the release curve from 0.8
            // back to 1 over 0.2 s.
            var press = Add<AnimateTransfromScaleBehaviour>(new GameObject("Press"), "_transform", button.transform, "_curve", AnimationCurve.Linear(0f, 1f, 1f, 0.5f), "_animationDuration", 1f);
            var release = Add<AnimateTransfromScaleBehaviour>(new GameObject("Release"), "_transform", button.transform, "_curve", AnimationCurve.Linear(0f, 0.8f, 1f, 1f), "_animationDuration", 0.2f);
            Make<OnPointerMonitorEventAbstractAnimationEvaluatorAnimationBehaviour>("_down", down, "_up", up, "_downEvaluation", press, "_upEvaluation", release);

            // Pointer events are sent straight to the button with no event system; the down and up
            // reporters pick them up.
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
            EngineHost.RunFrames(10);
            // A scale between 0.85 and 0.95 means the press animation is only partly run, since it
            // shrinks linearly toward 0.5 across a whole second.
            Assert.InRange(button.transform.localScale.x, 0.85f, 0.95f);

            ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerUpHandler);
            EngineHost.RunFrames(60);
            // Pointer up must stop the press coroutine; otherwise it would keep shrinking the
            // button against the release.
            Assert.Null(press._animationCoroutine);
            // The release animation ends at exactly 1, so the scale is back to Vector3.one.
            Assert.Equal(Vector3.one, button.transform.localScale);
        }
    }
}
