/*
 * Runs the behaviour-tree tasks for battery polling and voice-pack updates directly, calling
 * ExecuteAction and CheckCondition with a null agent as a graph would on each tick. The voice-pack
 * tests share one path. The simulated band's locked flag, language, revision and complete flag are
 * set, and the read task stores the band's audio info and an error code in a blackboard. Each
 * condition or action task then reads that blackboard through parameters named after its
 * variables.
 */
using AudioUpdater;
using BehaviorTreeTasks;
using BehaviourTreeTasks;
using Connection;
using Connection.Behaviours;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.BehaviorTreeTasks;
using Sytavan;
using UnityEngine;
using Xunit;

namespace Tests.BandFeatures
{
    /// <summary>The graph tasks for the band's battery and voice pack, run as a graph ticks them.</summary>
    public class GraphTaskTests : BandTest
    {
        /// <summary>
        /// Each call gives a new parameter bound by name to the blackboard's AudioInfo variable, so
        /// every task reads the value the read task stored.
        /// </summary>
        private static BBParameter<AudioInfoReceivedEventArgs> Info()
        {
            return new BBParameter<AudioInfoReceivedEventArgs> { name = "AudioInfo" };
        }

        private static BBParameter<int> ErrorCode()
        {
            return new BBParameter<int> { name = "ErrorCode" };
        }

        /// <summary>Connects, sets the band's voice pack and reads it into a blackboard with the graph's task.</summary>
        private static Blackboard BoardWithBandInfo(string locked, string language, string revision, string complete)
        {
            ConnectedCore();
            Make<ForceBandAudioUpdaterAdapterBehaviour>();
            Sim.SIM_set("locked", locked);
            Sim.SIM_set("lang", language);
            Sim.SIM_set("rev", revision);
            Sim.SIM_set("complete", complete);
            var board = Make<Blackboard>();
            board.AddVariable("AudioInfo", typeof(AudioInfoReceivedEventArgs));
            board.AddVariable("ErrorCode", typeof(int));
            // The first call only starts the request and returns Running; later calls return
            // Success once the reply has arrived, which RunUntil waits for while running frames.
            var read = new GetForceBandAudioInfoActionTask { _audioInfo = Info(), _errorCode = ErrorCode() };
            Assert.Equal(Status.Running, read.ExecuteAction(null, board));
            RunUntil(() => read.ExecuteAction(null, board) == Status.Success, "the audio info");
            return board;
        }

        [Fact]
        public void TheBatteryIsPolledUntilItIsLow()
        {
            ConnectedCore();
            Make<ForceBandBatteryStatusProviderBehaviour>();
            var poll = new RequestForceBandBatteryStateOnIntervalActionTask();
            var low = new DoesForceBandBatteryStateMatchSpecifiedStatesConditionTask
            {
                _desiredBatteryStates = ForceBandBatteryState.Low | ForceBandBatteryState.Critical
            };
            // One tick runs the poll task and then checks whether the battery state is Low or
            // Critical, the two flags the condition was given.
            System.Func<bool> tick = () =>
            {
                poll.ExecuteAction(null, null);
                return low.CheckCondition(null, null);
            };

            // While the battery is not low, 160 ticks never meet the condition, and over them the
            // poll task sends three getbattstate requests; after battstate becomes low, ticking
            // goes on until the condition holds.
            for (var i = 0; i < 160; i++)
            {
                Assert.False(tick());
                EngineHost.RunFrame();
            }
            Assert.Equal(3, Sim.SIM_receivedCount("getbattstate"));
            Sim.SIM_set("battstate", "low");
            RunUntil(tick, "the low battery");
        }

        [Fact]
        public void AnInterruptedJapanesePackAsksForTheRequiredUpdateAndTheVoiceFix()
        {
            // Locked, Japanese, revision 11 and incomplete: after a successful read the error code
            // holds -1. The checks below show this pack needs a resumed, required-only update with
            // the Japanese voice fix, and its last attempt was neither full nor complete.
            var board = BoardWithBandInfo("1", "Japanese", "11", "0");
            Assert.Equal(-1, board.GetValue<int>("ErrorCode"));
            System.Func<ConditionTask, bool> check = task => task.CheckCondition(null, board);
            Assert.True(check(new IsRequiredAudioUpdateNeededConditionTask { _audioInfo = Info(), _audioInfoErrorCode = ErrorCode() }));
            Assert.True(check(new ShouldResumeAudioUpdateConditionTask { _audioInfo = Info() }));
            Assert.True(check(new IsJapaneseVoiceOverFixNeededConditionTask { _audioInfo = Info() }));
            Assert.True(check(new IsLanguageUpdateNeededConditionTask { _audioInfo = Info() }));
            Assert.True(check(new IsRequiredOnlyAudioUpdateNeededConditionTask { _audioInfo = Info() }));
            Assert.False(check(new LastAudioUpdateAttemptWasFullUpdateConditionTask { _audioInfo = Info() }));
            Assert.False(check(new WasLastAttemptedUpdateWithCompleteAudioConditionTask { _audioInfo = Info() }));
            Assert.True(check(new DoesLastAudioUpdateAttemptMatchLanguageConditionTask { _audioInfo = Info(), _desiredLanguage = SystemLanguage.Japanese }));
        }

        /// <summary>
        /// Below revision ten the required update is needed whatever the complete flag. Revision
        /// ten needs it only when incomplete ("10","0" true, "10","1" false). Revision twelve needs
        /// none even when incomplete.
        /// </summary>
        [Theory]
        [InlineData("0", "9", "1", true)]
        [InlineData("0", "10", "0", true)]
        [InlineData("0", "10", "1", false)]
        [InlineData("0", "12", "0", false)]
        public void ARequiredUpdateIsNeededBelowRevisionTenOrForAnIncompleteRevisionTen(string locked, string revision, string complete, bool needed)
        {
            var board = BoardWithBandInfo(locked, "English", revision, complete);
            Assert.Equal(needed, new IsRequiredAudioUpdateNeededConditionTask { _audioInfo = Info(), _audioInfoErrorCode = ErrorCode() }.CheckCondition(null, board));
        }

        /// <summary>
        /// The match holds only for an unlocked band in the system language: French with French
        /// matches, French with German does not, and English with English fails once the band is
        /// locked.
        /// </summary>
        [Theory]
        [InlineData(SystemLanguage.French, "French", "0", true)]
        [InlineData(SystemLanguage.French, "German", "0", false)]
        [InlineData(SystemLanguage.English, "English", "1", false)]
        public void TheSystemLanguageMatchesAnUnlockedBandInTheSameLanguage(SystemLanguage system, string band, string locked, bool matches)
        {
            EngineHost.SetSystemLanguage(system);
            var board = BoardWithBandInfo(locked, band, "12", "1");
            Assert.Equal(matches, new DoesSystemLanguageMatchBandLanguageConditionTask { _audioInfo = Info() }.CheckCondition(null, board));
        }

        [Fact]
        public void TheUpdateIsSetUpInTheBandsLanguageWithItsCompleteFlagAndFilter()
        {
            var board = BoardWithBandInfo("0", "French", "12", "0");
            var languages = Languages();
            var updater = ForceBandAudioUpdaterAdapterBehaviour.Instance;

            // The band last attempted French with complete 0, so the provider becomes FRENCH and
            // incomplete; the final task sets the flag explicitly and overrides that.
            new SetLanguageProviderToLastAttemptedLanguageActionTask { _languageProvider = languages, _audioInfo = Info() }.ExecuteAction(null, board);
            new SetLanguageProvidersCompleteFlagAccordingToForceBandActionTask { _languageProvider = languages, _audioInfo = Info() }.ExecuteAction(null, board);
            new SetAudioUpdateFilterActionTask { _filter = AudioUpdateFilter.SpokenAndRequired }.ExecuteAction(null, board);
            Assert.Equal(AudioLanguage.FRENCH, languages.AudioLanguage);
            Assert.False(languages.CurrentData.Complete);
            Assert.Equal(AudioUpdateFilter.SpokenAndRequired, updater.CurrentAudioUpdateFilter);

            new SetLanguageProvidersCompleteFlagActionTask { _languageProvider = languages, _isCompleteUpdate = true }.ExecuteAction(null, board);
            Assert.True(languages.CurrentData.Complete);
        }
    }
}
