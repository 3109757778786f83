/*
 * Tests the user's own band: the first band connected through the CoreApp is saved under
 * "MyForceBandName", the forget and remember buttons clear and restore that name, and the nickname
 * field saves when editing ends. A reconnect of the saved band is then reported. A second test
 * shows the band-settings screen through its factory and checks that the resolution chosen by a
 * behaviour-tree action task reaches FactoryEnded.
 */
using BehaviorTreeTasks;
using ConditionsV2;
using MyForceBand;
using NodeCanvas.Framework;
using Settings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.AppFlow
{
    public class MyBandTests : AppFlowTest
    {
        [Fact]
        public void TheFirstBandIsNamedForgettingClearsItRememberingSavesItAgainAndItsReconnectionIsReported()
        {
            var adapter = MakeBandCoreApp();
            // The name-pref updater sits on the adapter's object, so connections made through that
            // adapter update the saved name.
            Add<ForceBandNamePrefUpdaterBehaviour>(adapter.gameObject);
            var forget = MakeButton("Forget");
            Make<ForgetForceBandOnMonitorReportedBehaviour>("_monitor", forget);
            var remember = MakeButton("Remember");
            Make<RememberForceBandOnMonitorReportedBehaviour>("_monitor", remember);
            var nickname = Make<InputField>("m_TextComponent", Make<Text>());
            Make<SetForceBandNickNameOnEndEditBehaviour>("_inputField", nickname);
            var isMine = Make<IsMyForceBandPassiveConditionBehaviour>();
            var remembered = Make<RememberedCurrentForceBandActiveConditionBehaviour>();
            var myBandConnected = Make<MyForceBandConnectedReporterBehaviour>();
            // The handler is attached before the first connection, so the final count covers both
            // connections.
            var reports = 0;
            myBandConnected.Reported += (sender, e) => reports++;
            EngineHost.RunFrame();

            ConnectThroughApp(adapter);
            Assert.Equal("FB-TEST", PlayerPrefs.GetString("MyForceBandName"));
            Click(forget);
            // Forgetting writes "none" rather than deleting the key, and the band then stops
            // counting as the user's.
            Assert.Equal("none", PlayerPrefs.GetString("MyForceBandName"));
            Assert.False(isMine.IsMet);
            Click(remember);
            Assert.True(isMine.IsMet);
            Assert.True(remembered.IsMet);

            nickname.ActivateInputField();
            nickname.text = "Lightning";
            nickname.DeactivateInputField();
            Assert.Equal("Lightning", PlayerPrefs.GetString("MyForceBandNickName"));

            adapter.Disconnect();
            // Waiting until the band is gone makes sure the disconnect has finished before
            // connecting again.
            RunUntil(() => adapter.ForceBandToy == null, "the band put away");
            ConnectThroughApp(adapter);
            // Only one report arrives across the two connections.
            Assert.Equal(1, reports);
        }

        [Fact]
        public void TheBandSettingsScreenEndsWithTheChoiceMadeInIt()
        {
            var prefab = EngineHost.CreatePrefab("MyBandSettings");
            Add<MyForceBandSettingModuleBehaviour>(prefab, "_endConditions", new AbstractActiveConditionBehaviour[0]);
            var factory = Make<MyForceBandSettingModuleFactory>("_viewPrefab", prefab.GetComponent<MyForceBandSettingModuleBehaviour>());
            // Starting at None means the final assert can only pass if the event carried Forget.
            var ended = MyForceBandEndResolution.None;
            factory.FactoryEnded += (sender, e) => ended = e.EndResolution;

            factory.Show();
            var shown = Object.FindObjectOfType<MyForceBandSettingModuleBehaviour>();
            var choose = new SetMyForceBandSettingResolutionActionTask { _settingModule = new BBParameter<MyForceBandSettingModuleBehaviour>(shown), _endResolution = MyForceBandEndResolution.Forget };
            choose.ExecuteAction(shown, null);
            // The resolution is set before Hide, and the assert after it shows that the ended
            // event carries it.
            factory.Hide();

            Assert.Equal(MyForceBandEndResolution.Forget, ended);
        }
    }
}
