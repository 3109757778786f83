/*
 * Covers the age gate and the email field. The age tests build a pad of eleven buttons: key index
 * 0 is back and key index n + 1 types digit n, each reporting its number to the input handler. The
 * handler shows the typed age, and Continue saves it to the age gate settings and sends an
 * analytics event. The last tests drive the age text validator and the email submit button
 * directly.
 */
using System.Linq;
using FTUE;
using ModulePresentationV2;
using Prime31;
using Scripts.Analytics;
using Scripts.UI;
using Servers;
using Settings;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

namespace Tests.Presentation
{
    public class AgeAndEmailTests : EngineTest
    {
        private Text _age;
        private AgeInputHandlerBehaviour _handler;
        private AgeInputModuleBehaviour _module;
        private ButtonMonitorBehaviour _continue;
        private ButtonMonitorBehaviour[] _keys;

        /// <summary>The age pad: digit keys 0-9, a back key (-1), the age shown and Continue.</summary>
        private void BuildAgePad()
        {
            // Range(-1, 11) yields -1 through 9, so key index 0 is the back key and key index n +
            // 1 is digit n.
            _keys = Enumerable.Range(-1, 11).Select(n => Add<ButtonMonitorBehaviour>(Add<Button>(new GameObject("Key" + n)).gameObject)).ToArray();
            // Each numeral reporter sends i - 1, which is -1 for the back key and the digit for
            // the rest.
            var numerals = _keys.Select((key, i) => Add<NumeralInputReporterBehaviour>(key.gameObject, "_reportNumber", i - 1, "_monitor", key)).ToArray();
            _module = Make<AgeInputModuleBehaviour>("_endConditions", new ConditionsV2.AbstractActiveConditionBehaviour[0]);
            _module.AgeGateSettings = Make<AgeGateSettingsStorageBehaviour>();
            _continue = Add<ButtonMonitorBehaviour>(Add<Button>(new GameObject("Continue")).gameObject);
            _age = Add<Text>(new GameObject("Age"));
            _handler = Make<AgeInputHandlerBehaviour>("_input", _age, "_numeralInputs", numerals, "_continueMonitor", _continue,
                "_continueButton", _continue.GetComponent<Button>(), "_analyticsControl", Make<AnalyticsControlContainerBehaviour>(), "_ageInputModule", _module);
        }

        private void Type(string keys)
        {
            foreach (var key in keys.Split(' '))
            {
                // "<" picks key index 0 and digit d picks key index d + 1; "7", for example,
                // clicks key index 8.
                UiTests.Click(_keys[key == "<" ? 0 : int.Parse(key) + 1]);
            }
        }

        /// <summary>
        /// The cases show how the age is built. A leading 0 is dropped, back removes the last
        /// digit, back on an empty age does nothing, and five digits keep only the last three.
        /// </summary>
        [Theory]
        [InlineData("0 7", "7")]
        [InlineData("1 2 <", "1")]
        [InlineData("< 4", "4")]
        [InlineData("1 2 3 4 5", "345")]
        public void DigitKeysBuildTheAgeWithoutLeadingZerosWithinThreeDigits(string keys, string shown)
        {
            BuildAgePad();
            Type(keys);
            Assert.Equal(shown, _age.text);
        }

        [Fact]
        public void ContinueSavesALongTypedAgeAndLogsIt()
        {
            using (var probe = new ProbeServer())
            {
                // Requests to this address go to the probe server for the length of the test.
                EngineHost.MapUrl("https://www.bing.com/", probe.Url);
                Make<InitializeTemporaryCachePathOnStartBehaviour>();
                var flurry = Make<FlurryAdapterBehaviour>();
                Make<AnalyticsControlBehaviour>("_flurryAdapter", flurry);
                BuildAgePad();
                var reports = 0;
                _handler.Reported += (s, e) => reports++;
                EngineHost.RunFrame();

                // Eleven digits are typed and only the last three, 9 9 9, are kept, so the saved
                // age is 999.
                Type("1 2 3 4 5 6 7 8 9 9 9");
                UiTests.Click(_continue);

                var settings = _module.AgeGateSettings;
                Assert.Equal(1, reports);
                Assert.Equal(999, settings.PlayerAge);
                Assert.True(settings.HasCompletedAgeGate);
                // The analytics event carries the age as the string "999".
                Assert.Contains(FlurryAnalytics.Events, e => e.Name == "AgeEntered" && e.Parameters["PlayerAge"] == "999");
            }
        }

        [Fact]
        public void ATypedAgeIsKeptBetweenTheMinimumAndMaximum()
        {
            var age = Add<Text>(new GameObject("Age"));
            Add<AgeTextValidatorBehaviour>(age.gameObject);

            // The validator works on the next frame: 150 becomes 120 and 0 becomes 1.
            age.text = "150";
            EngineHost.RunFrame();
            Assert.Equal("120", age.text);
            age.text = "0";
            EngineHost.RunFrame();
            Assert.Equal("1", age.text);
        }

        [Theory]
        [InlineData("luke@example.com", true)]
        [InlineData("luke@@example", false)]
        [InlineData("luke.skywalker@rebels", false)]
        [InlineData("", false)]
        public void TheSubmitButtonShowsOnlyForAWellFormedEmailAddress(string typed, bool shown)
        {
            var field = Add<InputField>(new GameObject("Email"));
            var submit = new GameObject("Submit");
            Make<EnableButtonOnValidEmailAddressBehaviour>("_inputField", field, "_submitGameObject", submit);
            Assert.False(submit.activeSelf);

            // Setting "x" first means that even an empty address is a change of text, so the
            // validity check runs for every case.
            field.text = "x";
            field.text = typed;

            Assert.Equal(shown, submit.activeSelf);
        }
    }
}
