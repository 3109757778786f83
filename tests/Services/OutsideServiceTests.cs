/*
 * Tests features that reach outside services: the rate-me prompt with the store launch, email list
 * sign-up, IFTTT event posts, and the card inventory with server card definitions. Local servers
 * (EmailListServer, AccountServer, IftttServer, CardServer) are created per test and disposed by
 * using blocks. EngineHost.MapUrl points the components' remote base addresses at them, or at a
 * closed local port to force failures. Sign-in and network work finish over frames, so each test
 * waits with RunUntil before asserting. The private helpers build the rate-me scene and the
 * signed-in IFTTT and inventory setups shared by several tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppFlow;
using AppFlow.Conditions;
using Assets.Scripts.UI;
using ConditionsV2;
using Email;
using ForceAwareness;
using IFTTT;
using RateMeDialog;
using Scripts.RateMeDialog;
using Scripts.Settings;
using Servers;
using Settings;
using StaticData;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using WebServices;
using Xunit;

namespace Tests.Services
{
    public class OutsideServiceTests : EngineTest
    {
        [Fact]
        public void RateMeWindowShowsOnTheThirdLaunchAndYesOpensTheStoreOnce()
        {
            // On the iPhone platform the store launcher uses the Apple store address set in
            // RateMeScene.
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            // The stored count is 2, and the increment-on-awake component raises it to 3, the
            // launch on which the window is expected.
            PlayerPrefs.SetInt("AppLaunchedCount", 2);
            var window = RateMeScene();
            Make<IncrementAppCountOnAwakeBehaviour>("_appCountSettings", Object.FindObjectOfType<LaunchCountProviderBehaviour>());
            var onStart = Make<OnStartConditionBehaviour>();
            var tryShowing = Make<TryShowingRateMeDialogOnConditionMetBehaviour>("_dialogShower", Object.FindObjectOfType<RateMeDialogShowerBehaviour>(),
                "_startConditions", new AbstractActiveConditionBehaviour[] { onStart });

            // One frame runs Awake and Start. The start condition is then met, and it asks the
            // shower to try showing the window.
            EngineHost.RunFrame();
            Assert.True(window.activeSelf);

            // Yes opens the store once and stores the rated flag as 1. Evaluating again then keeps
            // the window hidden and opens no second address.
            window.GetComponent<RateMeDialogButtonBehaviour>().YesButton();
            Object.FindObjectOfType<RateMeDialogShowerBehaviour>().Evaluate();

            Assert.False(window.activeSelf);
            Assert.Equal(new[] { "https://apps.example/app/id1" }, EngineHost.OpenedUrls);
            Assert.Equal(1, PlayerPrefs.GetInt("RateMeIsRated"));
        }

        /// <summary>
        /// Going by the test's name: 2 is under the minimum, 4 is not a Fibonacci number, 13 is
        /// one, and 5 is one but the prompt was declined.
        /// </summary>
        [Theory]
        [InlineData(2, false, false)]
        [InlineData(4, false, false)]
        [InlineData(13, false, true)]
        [InlineData(5, true, false)]
        public void RateMeWindowWaitsForTheMinimumThenFibonacciCountsUntilDeclined(int launches, bool declined, bool shown)
        {
            PlayerPrefs.SetInt("AppLaunchedCount", launches);
            PlayerPrefs.SetInt("RateMeIsDeclined", declined ? 1 : 0);
            var window = RateMeScene();

            // No increment component is added here, so Evaluate sees the stored count as it is.
            Object.FindObjectOfType<RateMeDialogShowerBehaviour>().Evaluate();

            Assert.Equal(shown, window.activeSelf);
        }

        [Fact]
        public void EmailSignUpTracksThenTagsTheAddressAndStoresIt()
        {
            using (var service = new EmailListServer("list-token"))
            {
                // The registrator's token matches the server's, so the server accepts the track
                // request.
                var registrator = Make<RegisterEmailAddressBehaviour>("_authToken", "list-token", "_registerEmailURL", service.Url + "api/v2/users/track");
                var field = Make<Text>();
                field.text = "fan@example.com";
                var submit = Make<RegisterEmailAddressFromTextBehaviour>("_text", field, "_registerAddressBehaviour", registrator);
                var reporter = Make<EmailRegistrationCompletedReporterBehaviour>("_emailAddressRegistrator", registrator);
                // Two storage listeners react to a successful registration: one stores the address
                // under EmailAddress and the other sets HasRegisteredEmail.
                Make<SetEmailSettingOnEmailRegistrationBehaviour>("_settingsStorage", Make<EmailAddressSettingStorageBehaviour>("_defaultKey", "EmailAddress"),
                    "_registerEmailBehaviour", registrator);
                Make<SetStoragePropertyOnEmailRegisteredBehaviour>("_registerEmailAddresssBehaviour", registrator,
                    "_settingsStorageBehaviour", Make<AbstractSettingsStorageBehaviour>("_defaultKey", "HasRegisteredEmail"));
                var results = new List<EmailRegistrationResult>();
                registrator.EmailRegistrationCompleted += (sender, e) => results.Add(e.Result);
                var reports = 0;
                reporter.Reported += (sender, e) => reports++;

                // The address is read from the text field. Registration finishes over frames, so
                // the test waits for exactly one completion result.
                submit.RegisterEmailAddress();
                RunUntil(() => results.Count == 1, "the sign-up to finish");

                Assert.Equal(EmailRegistrationResult.Success, results[0]);
                Assert.Equal(1, reports);
                Assert.Equal("fan@example.com", service.Find("fan@example.com").Email);
                // The address has to be both tracked and tagged with the in-app tag for the result
                // to count as Success.
                Assert.Equal(new[] { "[forceband-in-app]" }, service.Find("fan@example.com").Tags);
                Assert.Equal("fan@example.com", PlayerPrefs.GetString("EmailAddress"));
                Assert.Equal(1, PlayerPrefs.GetInt("HasRegisteredEmail"));
            }
        }

        [Fact]
        public void EmailSignUpRefusedByTheServiceReportsErrorAndSkipsTheTag()
        {
            using (var service = new EmailListServer("list-token"))
            {
                // The token does not match the server's, so the track request is refused.
                var registrator = Make<RegisterEmailAddressBehaviour>("_authToken", "stale-token", "_registerEmailURL", service.Url + "api/v2/users/track");
                Make<SetStoragePropertyOnEmailRegisteredBehaviour>("_registerEmailAddresssBehaviour", registrator,
                    "_settingsStorageBehaviour", Make<AbstractSettingsStorageBehaviour>("_defaultKey", "HasRegisteredEmail"));
                var results = new List<EmailRegistrationResult>();
                registrator.EmailRegistrationCompleted += (sender, e) => results.Add(e.Result);

                registrator.RegisterEmailAddress("fan@example.com");
                RunUntil(() => results.Count == 1, "the sign-up to finish");

                Assert.Equal(EmailRegistrationResult.Error, results[0]);
                // A single request shows the tag call is skipped after the refusal, and no flag is
                // stored on Error.
                Assert.Single(service.Requests);
                Assert.False(PlayerPrefs.HasKey("HasRegisteredEmail"));
            }
        }

        [Fact]
        public void IftttPostCarriesTheSignedInTokenAndTheTime()
        {
            using (var account = new AccountServer { Username = "pat" })
            using (var ifttt = new IftttServer())
            {
                // The IFTTT staging base address is sent to the local IFTTT server.
                EngineHost.MapUrl("https://ifttt-staging.api.example/", ifttt.Url);
                var events = SignedInIftttPost(account);

                // The only reporter in the scene is the button made by SignedInIftttPost, so
                // reporting it triggers the post.
                Object.FindObjectOfType<MonitorReportedBehaviour>().Report();
                RunUntil(() => events.Count == 2, "the post to finish");

                Assert.Equal(new[] { "posted push", "succeeded push" }, events);
                var received = ifttt.Events.Single();
                Assert.Equal("push", received.Name);
                // The event must carry the token the signed-in auth holds in its private _token
                // field.
                Assert.Equal(GetField(SytavanAuth.Instance, "_token"), received.Token);
                // The creation time must fall within a minute either side of now.
                Assert.InRange(received.CreatedAt, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
            }
        }

        [Theory]
        [InlineData(true, "posted push,failed push")]
        [InlineData(false, "")]
        public void IftttPostFailsWhenUnreachableAndIsNotSentWhileSignedOut(bool signedIn, string expected)
        {
            using (var account = new AccountServer { Username = "pat" })
            {
                // IFTTT requests go to a closed port. The signed-in case posts and then fails,
                // while signing out before the report means nothing is posted at all.
                EngineHost.MapUrl("https://ifttt-staging.api.example/", Net.ClosedUrl());
                var events = SignedInIftttPost(account);
                if (!signedIn)
                {
                    SytavanAuth.Instance.SignOut();
                }

                Object.FindObjectOfType<MonitorReportedBehaviour>().Report();
                // This wait gives up after the 1f limit without failing, which the signed-out row
                // needs because its event count stays at zero.
                EngineHost.RunUntil(() => events.Count == 2, 1f);

                Assert.Equal(expected, string.Join(",", events));
            }
        }

        [Fact]
        public void IdentifiedHolocronsFromTheCardServiceJoinTheInventoryAndOpenOnTheServer()
        {
            using (var account = new AccountServer { Username = "pat" })
            using (var service = CardService())
            {
                var inventory = SignedInInventory(account, service);
                // Sign-in plus one frame loads the inventory, which already counts one owned card.
                Assert.Equal(1, inventory.CountCardsOwned());

                // Identifying two rare holocrons adds two cards, taking the count from 1 to 3 with
                // ids 5, 6 and 29.
                inventory.IdentifyHolocronsAsync(new Dictionary<Rarity, int> { { Rarity.Rare, 2 } });
                RunUntil(() => inventory.CountCardsOwned() == 3, "the identified cards");

                Assert.Equal(new[] { 5, 6, 29 }, inventory.GetIdsOwned().OrderBy(id => id));
                Assert.Equal(2, inventory.CountUnopenedHolocrons());
                // Opening card 5 through the inventory lowers the unopened count from 2 to 1
                // straight away.
                inventory.OpenCardAsync(5);
                Assert.Equal(1, inventory.CountUnopenedHolocrons());
                Object.FindObjectOfType<InventoryWebInterfaceSingletonBehaviour>().OpenCardAsync(6);
                var token = (string)GetField(SytavanAuth.Instance, "_token");
                // Card 6 is opened through the web interface and watched on the server. Card 5
                // still reads 1, 0 there afterwards.
                RunUntil(() => service.Holdings(token, 6)[1] == 1, "the server to open card 6");
                Assert.Equal(new[] { 1, 0 }, service.Holdings(token, 5));
            }
        }

        [Fact]
        public void CardDefinitionsFromTheServerMarkTheAppOutOfDateForAnUnknownCollection()
        {
            // The validator's static instance is cleared before and after the test so that its
            // out-of-date state neither comes from nor leaks into other tests.
            SetStatic(typeof(CardVersionValidator), "_instance", null);
            // The extra card 40 belongs to collection 7, the unknown collection that should mark
            // the app out of date.
            using (var service = CardService(new CardServer.Card { Id = 40, Collection = 7, Rarity = 1, Category = 1, ThumbnailPath = "T40", ImagePath = "I40" }))
            {
                EngineHost.MapUrl("https://cards-staging.api.example/", service.Url);
                Make<SytavanProductionStateProvider>();
                Make<InventoryWebInterfaceSingletonBehaviour>();

                Make<GetServerCardDefinitionsOnStartBehaviour>();
                // The check logs a line starting with App cards are, and the test waits for that
                // line before reading the validator.
                RunUntil(() => EngineHost.Log.Any(entry => entry.Value.StartsWith("App cards are")), "the definitions to be checked");

                Assert.True(CardVersionValidator.Instance.IsAppOutOfDate);
            }

            SetStatic(typeof(CardVersionValidator), "_instance", null);
        }

        /// <summary>
        /// Builds the rate-me objects and returns the window, which starts inactive so that any
        /// showing can be seen in its active flag.
        /// </summary>
        private GameObject RateMeScene()
        {
            Make<RateTheAppPromptShownThisLaunchSingletonBehaviour>();
            var launches = Make<LaunchCountProviderBehaviour>();
            var details = Make<PersistentRateMeDialogDetailsProviderBehaviour>();
            var store = Make<StoreLauncherProviderBehaviour>("_appleStoreUrl", "https://apps.example/app/id1");
            var window = new GameObject("RateMeWindow");
            window.SetActive(false);
            var showable = Add<RateMeDialogShowableBehaviour>(window);
            Add<RateMeDialogButtonBehaviour>(window, "_detailsProvider", details, "_storeLauncherProvider", store);
            Make<RateMeDialogShowerBehaviour>("_launchCountProvider", launches, "_detailsProvider", details, "_rateMeDialogWindow", showable);
            return window;
        }

        /// <summary>
        /// Signs in against the account server, then wires an IFTTT post for the event push to a
        /// fresh reporter. The returned list gathers posted, succeeded and failed events as verb
        /// and event name.
        /// </summary>
        private static List<string> SignedInIftttPost(AccountServer account)
        {
            var auth = Make<SytavanAuth>("_authenticationUrl", account.Url);
            auth.Authenticate();
            RunUntil(() => auth.IsAuthenticated, "sign-in");
            var button = Make<MonitorReportedBehaviour>();
            var post = Make<PostIFTTTOnMonitorReportedBehaviour>("_monitor", button, "_eventName", "push");
            var events = new List<string>();
            post.EventPosted += (sender, e) => events.Add("posted " + e.EventName);
            post.EventSucceeded += (sender, e) => events.Add("succeeded " + e.EventName);
            post.EventFailed += (sender, e) => events.Add("failed " + e.EventName);
            return events;
        }

        /// <summary>
        /// Points the card service address at the given server, signs in, creates the inventory
        /// with its web interface, and runs one frame so the inventory starts before it is used.
        /// </summary>
        private static CardInventorySingletonBehaviour SignedInInventory(AccountServer account, CardServer service)
        {
            EngineHost.MapUrl("https://cards-staging.api.example/", service.Url);
            Make<SytavanProductionStateProvider>();
            var auth = Make<SytavanAuth>("_authenticationUrl", account.Url);
            auth.Authenticate();
            RunUntil(() => auth.IsAuthenticated, "sign-in");
            var inventory = Make<CardInventorySingletonBehaviour>("_web", Make<InventoryWebInterfaceSingletonBehaviour>());
            EngineHost.RunFrame();
            return inventory;
        }

        /// <summary>The card service holding the app's own card definitions, and any extra cards.</summary>
        private static CardServer CardService(params CardServer.Card[] extra)
        {
            // Server cards are built from the app's own static definitions so that both sides
            // agree, and any extra cards are appended after them.
            var cards = StaticDataProvider.Instance.ForceAwarenessCardDefinitions.Values.Select(def => new CardServer.Card
            {
                Id = def.Id, Collection = def.CollectionId, Rarity = def.RarityId, Category = def.CategoryId,
                ThumbnailPath = def.ThumbnailPath, ImagePath = def.ImagePath
            });
            return new CardServer(cards.Concat(extra));
        }
    }
}
