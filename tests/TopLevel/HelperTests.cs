/*
 * Checks small extension helpers and two debug behaviours: null-safe event raising, string-to-enum
 * parsing with a fallback, dotted hierarchy names, approximate equality, the BB-8 detection toggle
 * and the staging-build label.
 */
using System;
using Connection.Behaviours;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class HelperTests : EngineTest
    {
        [Fact]
        public void EventsRaiseWithoutListenersStringsBecomeEnumsOrTheDefaultAndObjectsNameTheirPath()
        {
            // Raise on a handler with no subscribers must return quietly, and Raise with a sender
            // must pass that sender to each listener.
            EventHandler<EventArgs> nobody = null;
            nobody.Raise();
            object sender = null;
            EventHandler<EventArgs> listener = (s, e) => sender = s;
            listener.Raise("menu");
            Assert.Equal("menu", sender);

            Assert.Equal(FlowControlBehaviour.FlowDirection.Back, "back".ToEnum(FlowControlBehaviour.FlowDirection.None, true));
            // Without the third argument the lowercase "back" does not match Back, so the given
            // fallback MainMenu comes back instead; a null string also gives the fallback.
            Assert.Equal(FlowControlBehaviour.FlowDirection.MainMenu, "back".ToEnum(FlowControlBehaviour.FlowDirection.MainMenu));
            Assert.Equal(FlowControlBehaviour.FlowDirection.None, ((string)null).ToEnum(FlowControlBehaviour.FlowDirection.None));

            var root = new GameObject("Root");
            var button = new GameObject("Button");
            button.transform.SetParent(new GameObject("Panel").transform);
            button.transform.parent.SetParent(root.transform);
            // Names are joined root first with dots, and a component's name adds its type name
            // after its object's path.
            Assert.Equal("Root.Panel.Button", button.GetNameHierarchy());
            Assert.Equal("Root.Panel.Button.FlowControlBehaviour", button.AddComponent<FlowControlBehaviour>().GetNameHierarchy());
        }

        [Fact]
        public void NearlyEqualTellsApartVectorsOfTheSameLength()
        {
            Assert.True(new Vector3(1f, 2f, 3f).NearlyEqual(new Vector3(1f, 2f, 3f)));
            // Both pairs have equal magnitudes, so only a component-wise comparison can tell them
            // apart; the double case shows 0.1 + 0.2 counts as 0.3.
            Assert.False(new Vector3(1f, 0f, 0f).NearlyEqual(new Vector3(0f, 1f, 0f)));
            Assert.False(new Vector3(3f, 0f, 0f).NearlyEqual(new Vector3(-3f, 0f, 0f)));
            Assert.True((0.1 + 0.2).NearlyEqual(0.3));
        }

        [Fact]
        public void TheBB8DetectionToggleFlipsTheSharedFlagAndItsLabel()
        {
            var label = new GameObject("label").AddComponent<Text>();
            var toggle = Make<DebugToggleDetectBB8Enabled>("_buttonText", label);
            try
            {
                EngineHost.RunFrame();
                Assert.Equal("BB-8 Detection Enabled", label.text);

                toggle.ToggleDetectBB8Enabled();
                // The flag is static and shared with the detection adapter, so it is reset in
                // finally to keep other tests from starting with detection disabled.
                Assert.True(RobotDetectionAdapterBehaviour._debugDisableDetection);
                Assert.Equal("BB-8 Detection Disabled", label.text);
            }
            finally
            {
                RobotDetectionAdapterBehaviour._debugDisableDetection = false;
            }
        }

        /// <summary>
        /// Rows trace the rule: a debug, non-production build shows the label and reports not
        /// production; a debug production build and a non-debug build both report production and
        /// show no label.
        /// </summary>
        [Theory]
        [InlineData(true, false, true)]
        [InlineData(true, true, false)]
        [InlineData(false, false, false)]
        public void AStagingLabelAndDevOptionsShowOnlyInDebugBuildsNotMarkedProduction(bool debugBuild, bool production, bool staging)
        {
            EngineHost.SetDebugBuild(debugBuild);
            var provider = Make<SytavanProductionStateProvider>("_isProductionBuild", production);

            EngineHost.RunFrame();

            Assert.Equal(staging, ComponentsHost.GuiLabels.Contains("<color=red>STAGING BUILD</color>"));
            Assert.Equal(!staging, provider.IsProductionBuild);
        }
    }
}
