/*
 * Runs graph action tasks one at a time against the band through GameplayScene.Finish. It checks
 * each task's status and the simulator values the tasks set.
 */
using FSMTasks;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.BehaviorTreeTasks;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class ForceAwarenessTaskTests : EngineTest
    {
        [Fact]
        public void GraphTasksPutTheBandInForceAwarenessHideTutorialHolocronsAndAskForItsCounts()
        {
            var band = GameplayScene.ForceAwareness();
            Assert.Equal(Status.Success, GameplayScene.Finish(new EnterForceAwarenessModeActionTask(), band));
            RunUntil(() => Sim.Get("mode") == "forceawareness", "force awareness mode");

            // The same task instance runs twice: the first run creates a common tutorial holocron
            // and the second an uncommon one.
            var create = new CreateFTUEHolocronActionTask();
            Assert.Equal(Status.Success, GameplayScene.Finish(create, band));
            RunUntil(() => Sim.Get("holocat") == "common", "a common tutorial holocron");
            Assert.Equal(Status.Success, GameplayScene.Finish(create, band));
            RunUntil(() => Sim.Get("holocat") == "uncommon", "an uncommon one next");

            var counts = new GetUnopenedHolocronsActionTask();
            // The counts task is expected to fail until the simulator has an "epic" value set.
            Assert.Equal(Status.Failure, GameplayScene.Finish(counts, band));
            Sim.SIM_set("epic", "2");
            Assert.Equal(Status.Success, GameplayScene.Finish(counts, band));
            Assert.Equal(Status.Success, GameplayScene.Finish(new DoHapticFeedbackOnDeviceActionTask(), band));
            Assert.Equal(Status.Success, GameplayScene.Finish(new DoHapticFeedbackOnForceBandActionTask(), band));
        }
    }
}
