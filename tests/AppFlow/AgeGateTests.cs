/*
 * Tests the age gate in two parts. The first part is the age-of-consent check at start, run
 * against a local server that answers, is down, or answers without an age; frames run until the
 * checker's status settles, and then the status, the age and the two branch conditions are
 * compared. The second part builds the age-entry module as a prefab with a number pad, enters an
 * age by taps, and checks that the module ends once and that the stored result survives a
 * relaunch.
 */
using AppFlow.Behaviours;
using FTUE;
using NodeCanvas.Framework;
using Scripts.Analytics;
using Scripts.FirstTimeUserExperience;
using Servers;
using Settings;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

namespace Tests.AppFlow
{
    public class AgeGateTests : AppFlowTest
    {
        /// <summary>
        /// With the service up, the check succeeds and reports the server's age of 16. With it
        /// down, it fails and the age stays 0. In each case exactly one of the two branch
        /// conditions holds.
        /// </summary>
        [Theory]
        [InlineData(false, AgeOfConsentCheckStatus.Succeeded, 16)]
        [InlineData(true, AgeOfConsentCheckStatus.Failed, 0)]
        public void TheAgeOfConsentIsAskedAtStartAndTheFlowTakesTheMatchingBranch(bool serviceDown, AgeOfConsentCheckStatus expected, int expectedAge)
        {
            using (var server = new AgeOfConsentServer { AgeOfConsent = 16, IsDown = serviceDown })
            {
                // Requests the checker sends to the check address are answered by this local
                // server, which the using block disposes at the end.
                EngineHost.MapUrl("https://age-check.example/", server.Url);
                Make<CheckForAgeOfConsentSingletonBehaviour>();
                var checker = Make<CheckForAgeOfConsentContainerBehaviour>();
                var succeeded = new AgeOfConsentCheckSucceededConditionTask { _ageOfConsentChecker = new BBParameter<CheckForAgeOfConsentContainerBehaviour>(checker) };
                var failed = new AgeOfConsentCheckFailedConditionTask { _ageOfConsentChecker = new BBParameter<CheckForAgeOfConsentContainerBehaviour>(checker) };

                // Asserting earlier would read Undetermined. The text names what was awaited if it
                // never arrives.
                RunUntil(() => checker.AgeOfConsentCheckStatus != AgeOfConsentCheckStatus.Undetermined, "the age-of-consent answer");

                Assert.Equal(expected, checker.AgeOfConsentCheckStatus);
                Assert.Equal(expectedAge, checker.AgeOfConsent);
                // Both tasks are read with the same checker, so they must disagree with each other
                // in every case.
                Assert.Equal(!serviceDown, succeeded.CheckCondition(checker, null));
                Assert.Equal(serviceDown, failed.CheckCondition(checker, null));
            }
        }

        [Fact]
        public void AnAnswerWithoutTheAgeFailsTheCheck()
        {
            using (var server = new AnswerWithoutAgeServer())
            {
                EngineHost.MapUrl("https://age-check.example/", server.Url);
                Make<CheckForAgeOfConsentSingletonBehaviour>();
                var checker = Make<CheckForAgeOfConsentContainerBehaviour>();

                RunUntil(() => checker.AgeOfConsentCheckStatus != AgeOfConsentCheckStatus.Undetermined, "the age-of-consent answer");
                Assert.Equal(AgeOfConsentCheckStatus.Failed, checker.AgeOfConsentCheckStatus);
            }
        }

        /// <summary>
        /// Answers 200 with a region but no age field; the test above expects that to count as a
        /// failed check, not a success.
        /// </summary>
        private sealed class AnswerWithoutAgeServer : LocalServer
        {
            protected override Response Handle(Request request)
            {
                return new Response(200, "{\"Region\":\"EU\"}");
            }
        }

        /// <summary>The age-entry module: a number pad, the age shown, Continue; it ends once an age is entered.</summary>
        private static AgeInputModuleBehaviour AgeInputPrefab()
        {
            var prefab = EngineHost.CreatePrefab("AgeInput");
            EngineHost.BuildObjects(() =>
            {
                var module = prefab.AddComponent<AgeInputModuleBehaviour>();
                var digits = new NumeralInputReporterBehaviour[10];
                // The keys are named "0" to "9"; each reporter reports its own digit and watches
                // its own key, and Tap finds keys by these names.
                for (var digit = 0; digit < 10; digit++)
                {
                    var key = Child(prefab, digit.ToString());
                    digits[digit] = Add<NumeralInputReporterBehaviour>(key.gameObject, "_reportNumber", digit, "_monitor", key);
                }

                var continueButton = Child(prefab, "Continue");
                // The handler writes the entered age into the Age text and is enabled to finish
                // through the Continue button and its monitor.
                var handler = Add<AgeInputHandlerBehaviour>(prefab, "_input", Child(prefab, "Age").gameObject.AddComponent<Text>(), "_numeralInputs", digits,
                    "_continueMonitor", continueButton, "_continueButton", continueButton.GetComponent<Button>(),
                    "_analyticsControl", prefab.AddComponent<AnalyticsControlContainerBehaviour>(), "_ageInputModule", module);
                // The module's only end condition is the handler's monitor reporting, which is
                // what the later Ended count observes.
                SetField(module, "_endConditions", new ConditionsV2.AbstractActiveConditionBehaviour[] { Add<MonitorReportedActiveConditionBehaviour>(prefab, "_monitor", handler) });
            });
            return prefab.GetComponent<AgeInputModuleBehaviour>();
        }

        private static ButtonMonitorBehaviour Child(GameObject parent, string name)
        {
            var button = MakeButton(name);
            // Parenting under the prefab is what lets Tap reach the key with transform.Find.
            button.transform.SetParent(parent.transform);
            return button;
        }

        private static void Tap(AgeInputModuleBehaviour module, string key)
        {
            Click(module.transform.Find(key));
        }

        [Fact]
        public void AnEnteredAgeCompletesTheGateAndStillCountsOnTheNextLaunch()
        {
            using (var probe = new ProbeServer())
            {
                // The analytics online check goes to the probe server instead, so _canSend can
                // become true before the gate is shown.
                EngineHost.MapUrl("https://www.bing.com/", probe.Url);
                var coreApp = new GameObject("CoreApp");
                var analytics = Add<FlurryAdapterBehaviour>(coreApp);
                Add<InitializeTemporaryCachePathOnStartBehaviour>(coreApp);
                Add<AnalyticsControlBehaviour>(coreApp, "_flurryAdapter", analytics);
                var settings = Make<AgeGateSettingsStorageBehaviour>();
                var factory = Make<AgeInputModuleFactoryBehaviour>("_viewPrefab", AgeInputPrefab(), "_ageGateSettings", settings);
                var ended = 0;
                factory.Ended += (sender, e) => ended++;
                RunUntil(() => (bool)GetField(analytics, "_canSend"), "the online check");

                factory.Show();
                var shown = Object.FindObjectOfType<AgeInputModuleBehaviour>();
                // Tapping 3 then 0 enters the age 30. The extra frame after Continue lets the end
                // condition be seen.
                Tap(shown, "3");
                Tap(shown, "0");
                Tap(shown, "Continue");
                EngineHost.RunFrame();

                Assert.Equal(1, ended);
                Assert.True(Make<HasCompletedAgeGateConditionBehaviour>("_ageGateSettings", settings).IsMet);
                Assert.True(Make<IsOfAgeConditionBehaviour>("_ageSettings", settings).IsMet);
                // Every root object is destroyed but saved prefs remain, so a fresh storage object
                // must still read the stored age as of age.
                Relaunch();
                Assert.True(Make<IsOfAgeConditionBehaviour>("_ageSettings", Make<AgeGateSettingsStorageBehaviour>()).IsMet);
            }
        }
    }
}
