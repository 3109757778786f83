/*
 * Boots the whole program against a local age-of-consent server and checks the state it settles
 * into. It looks for the main menu scene, a connected band with exactly one band adapter, the core
 * object, a launch count of one and the age served by the server.
 */
using Scripts.Connection.Behaviours;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Start
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void TheAppBootsIntoTheMainMenuWithTheBandConnectedAndTheAgeChecked()
        {
            using (var ageServer = new Servers.AgeOfConsentServer { AgeOfConsent = 16 })
            {
                Host.Program.Start(ageServer.Url);
                // Startup is not finished when Start returns, so the test runs frames until the
                // menu's band label reads the connected text. The asserts below only read state
                // once that label is showing.
                RunUntil(() => Object.FindObjectOfType<Text>() != null && Object.FindObjectOfType<Text>().text == "Connected to FB-HOST", "the main menu's band label");

                Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
                Assert.Equal(Scripts.Connection.ConnectionState.Connected, AbstractConnectionAdapterBehaviour.Instance.ConnectionState);
                Assert.Single(Object.FindObjectsOfType<global::Connection.ForceBandConnectionAdapterBehaviour>());
                Assert.NotNull(GameObject.Find("CoreApp"));
                Assert.Equal(1, PlayerPrefs.GetInt("AppLaunchedCount"));
                // The age of consent is polled separately instead of being asserted directly, so
                // it may be fetched after the menu appears. It has to match the 16 the server was
                // set up with.
                RunUntil(() => FTUE.CheckForAgeOfConsentSingletonBehaviour.Instance.AgeOfConsent == 16, "the age of consent");
            }
        }
    }
}
