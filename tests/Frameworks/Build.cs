using System.Collections.Generic;
using ConditionsV2;
using ModulePresentationV2;
using NodeCanvas;
using NodeCanvas.Framework;
using UnityEngine;

namespace Tests.Frameworks
{
    /// <summary>The objects the frameworks' tests build the way a scene or a graph would hold them.</summary>
    public static class Build
    {
        public static ApplicationPlatformConditionBehaviour OnPlatform(RuntimePlatform platform, bool reverse = false, params AbstractPassiveConditionBehaviour[] preconditions)
        {
            return EngineTest.Make<ApplicationPlatformConditionBehaviour>("_expectedPlatform", platform, "_reverse", reverse, "_preconditions", preconditions);
        }

        /// <summary>The resolution codes of an active condition's Met events, as they come.</summary>
        public static List<int> MetCodes(IActiveCondition condition)
        {
            var codes = new List<int>();
            condition.Met += (sender, e) => codes.Add(e.ResolutionCode);
            return codes;
        }

        /// <summary>
        /// A module prefab (an asset, never active itself) whose view ends itself through a manual
        /// condition with the given resolution.
        /// </summary>
        public static ModuleBehaviour ModulePrefab(ConditionResolution endResolution = ConditionResolution.None)
        {
            var prefab = EngineHost.CreatePrefab("Module");
            var end = EngineTest.Add<StartManuallyConditionBehaviour>(prefab, "_resolution", endResolution);
            return EngineTest.Add<ModuleBehaviour>(prefab, "_endConditions", new AbstractActiveConditionBehaviour[] { end });
        }

        public static ModuleFactoryBehaviour Factory(ConditionResolution endResolution = ConditionResolution.None)
        {
            return EngineTest.Make<ModuleFactoryBehaviour>("_viewPrefab", ModulePrefab(endResolution));
        }

        /// <summary>Ends the showing view through its own end condition.</summary>
        public static void EndShownView()
        {
            Object.FindObjectOfType<ModuleBehaviour>().GetComponent<StartManuallyConditionBehaviour>().StartCondition();
        }

        /// <summary>A blackboard holding the variables a graph binds its tasks to: name, value …</summary>
        public static Blackboard Blackboard(params object[] variables)
        {
            var blackboard = EngineTest.Make<Blackboard>();
            for (var i = 0; i < variables.Length; i += 2)
            {
                blackboard.SetValue((string)variables[i], variables[i + 1]);
            }

            return blackboard;
        }

        /// <summary>Ticks an action once a frame, as a graph does, until it ends or the time is up.</summary>
        public static Status TickUntilDone(ActionTask task, IBlackboard blackboard, float seconds, Component agent = null)
        {
            var status = task.ExecuteAction(agent, blackboard);
            for (var end = Time.time + seconds; status == Status.Running && Time.time < end;)
            {
                EngineHost.RunFrame();
                status = task.ExecuteAction(agent, blackboard);
            }

            return status;
        }
    }
}
