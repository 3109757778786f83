/*
 * Tests module factories and presentations. A factory instantiates a view from a prefab whose
 * manual end condition dismisses it. A presentation shows that factory's view when a start
 * condition fires and its passive preconditions hold. It runs start and end runnables, and an end
 * condition closes it. Shared Build helpers create the prefabs, blackboards and event collectors.
 * EngineHost.RunFrame is called wherever a test checks that a view is gone.
 */
using System.Collections.Generic;
using BehaviorTreeTasks;
using ConditionsV2;
using ModulePresentationV2;
using Runnables;
using Scripts.Utilities;
using UnityEngine;
using Xunit;
using static Tests.Frameworks.Build;

namespace Tests.Frameworks
{
    public class ModuleTests : EngineTest
    {
        [Fact]
        public void AFactoryShowsOneViewAndEndsWithTheCodeItWasDismissedWith()
        {
            var factory = Factory(ConditionResolution.Clicked);
            var started = 0;
            var ended = new List<int>();
            factory.Started += (sender, e) => started++;
            factory.Ended += (sender, e) => ended.Add(e.ResolutionCode);

            // Showing while a view is up adds no second view and no second Started event.
            factory.Show();
            factory.Show();
            Assert.Single(Object.FindObjectsOfType<ModuleBehaviour>());
            Assert.Equal(1, started);

            EndShownView();
            // A frame runs before counting views, because the ended view is only gone once the
            // frame completes.
            EngineHost.RunFrame();
            Assert.Empty(Object.FindObjectsOfType<ModuleBehaviour>());
            Assert.Equal(new[] { (int)ConditionResolution.Clicked }, ended);

            factory.Show();
            // Hiding ends the view with the code given to Hide, not the prefab's Clicked
            // resolution. The ended list therefore gains BackClicked.
            factory.Hide(ConditionResolution.BackClicked);
            EngineHost.RunFrame();
            Assert.Empty(Object.FindObjectsOfType<ModuleBehaviour>());
            Assert.Equal(new[] { (int)ConditionResolution.Clicked, (int)ConditionResolution.BackClicked }, ended);
            Assert.Equal(2, started);
        }

        [Fact]
        public void APresentationShowsOnItsStartConditionOnlyWhenItsPreconditionsHoldAndRunsItsRunnables()
        {
            // The only precondition requires Android. On iPhone the first start is ignored.
            // Switching platform and starting again shows the view and runs the start runnable
            // that activates the flag.
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            var start = Make<StartManuallyConditionBehaviour>();
            var end = Make<StartManuallyConditionBehaviour>("_resolution", ConditionResolution.ClickedOption1);
            var flag = new GameObject("Shown");
            flag.SetActive(false);
            var presentation = Make<ModulePresentationBehaviour>(
                "_moduleFactoryBehaviour", Factory(),
                "_preconditions", new AbstractPassiveConditionBehaviour[] { OnPlatform(RuntimePlatform.Android) },
                "_startConditions", new AbstractActiveConditionBehaviour[] { start },
                "_endConditions", new AbstractActiveConditionBehaviour[] { end },
                "_startRunnables", new AbstractRunnableBehaviour[] { Make<SetGameObjectStateRunnableBehaviour>("_obejct", flag, "_setState", true) },
                "_endRunnables", new AbstractRunnableBehaviour[] { Make<SetGameObjectStateRunnableBehaviour>("_obejct", flag, "_setState", false) });
            var ended = new List<int>();
            presentation.Ended += (sender, e) => ended.Add(e.ResolutionCode);

            start.StartCondition();
            Assert.False(presentation.IsShowing);

            EngineHost.SetPlatform(RuntimePlatform.Android);
            start.StartCondition();
            Assert.True(presentation.IsShowing);
            Assert.True(flag.activeSelf);
            Assert.Single(Object.FindObjectsOfType<ModuleBehaviour>());

            end.StartCondition();
            EngineHost.RunFrame();
            // The end condition's ClickedOption1 becomes the presentation's ended code. The end
            // runnable deactivates the flag.
            Assert.False(presentation.IsShowing);
            Assert.False(flag.activeSelf);
            Assert.Empty(Object.FindObjectsOfType<ModuleBehaviour>());
            Assert.Equal(new[] { (int)ConditionResolution.ClickedOption1 }, ended);
        }

        [Fact]
        public void APresentationEndedByItsEndConditionEndsItsFactoryWithTheConditionsCode()
        {
            var start = Make<StartManuallyConditionBehaviour>();
            var end = Make<StartManuallyConditionBehaviour>("_resolution", ConditionResolution.BackClicked);
            var factory = Factory();
            Make<ModulePresentationBehaviour>("_moduleFactoryBehaviour", factory, "_startConditions", new AbstractActiveConditionBehaviour[] { start }, "_endConditions", new AbstractActiveConditionBehaviour[] { end });
            var dismissed = new OnAnyFactoryDismissedConditionTask { _expectedResolution = ConditionResolution.BackClicked };
            var blackboard = Blackboard("_factories", new List<AbstractModuleFactoryBehaviour> { factory });
            // Before any showing the factory has not been dismissed, so the task is false.
            Assert.False(dismissed.CheckCondition(null, blackboard));

            start.StartCondition();
            end.StartCondition();
            // The end condition resolves with BackClicked. The factory's dismissal then carries
            // that code, matching the task's expected resolution.
            Assert.True(dismissed.CheckCondition(null, blackboard));
        }

        [Fact]
        public void PresentationsChainThroughTheEndOfAnotherAndAViewThatEndsItselfEndsItsPresentation()
        {
            var start = Make<StartManuallyConditionBehaviour>();
            var first = Make<ModulePresentationBehaviour>("_moduleFactoryBehaviour", Factory(ConditionResolution.Clicked), "_startConditions", new AbstractActiveConditionBehaviour[] { start });
            // The second presentation starts only when the first ends with Clicked, which is the
            // resolution the first factory's prefab ends with.
            var afterFirst = Make<ModuleEndedConditionBehaviour>("_modulePresentation", first, "_expectedResolution", ConditionResolution.Clicked);
            var second = Make<ModulePresentationBehaviour>("_moduleFactoryBehaviour", Factory(), "_startConditions", new AbstractActiveConditionBehaviour[] { afterFirst });
            var secondShowing = Make<ModulePresentationShowingConditionBehaviour>("_presentation", second);
            var secondStarted = MetCodes(Make<ModulePresentationStartedConditionBehaviour>("_presentation", second));

            start.StartCondition();
            Assert.True(first.IsShowing);
            Assert.False(secondShowing.IsMet);

            // Ending the view through its own condition ends the first presentation. That ending
            // starts the second, whose start condition reports one Met.
            EndShownView();
            Assert.False(first.IsShowing);
            Assert.True(secondShowing.IsMet);
            Assert.Single(secondStarted);
        }
    }
}
