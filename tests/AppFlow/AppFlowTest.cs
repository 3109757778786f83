using Connection;
using Connection.Behaviours;
using Scripts.Connection;
using Settings;
using Sytavan;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tests.AppFlow
{
    /// <summary>
    /// What the app-flow tests share: the CoreApp's band singletons, a button the user presses.
    /// </summary>
    public abstract class AppFlowTest : EngineTest
    {
        /// <summary>A UI button with the app's own click monitor on it.</summary>
        protected static ButtonMonitorBehaviour MakeButton(string name = "Button")
        {
            var button = new GameObject(name);
            button.AddComponent<Button>();
            return Add<ButtonMonitorBehaviour>(button);
        }

        /// <summary>Clicks the object as a tap on the screen would.</summary>
        protected static void Click(Component target)
        {
            ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        /// <summary>Quits (every object goes, the saved prefs stay) as before a new launch.</summary>
        protected static void Relaunch()
        {
            foreach (var transform in Object.FindObjectsOfType<Transform>())
            {
                if (transform != null && transform.parent == null)
                {
                    Object.DestroyImmediate(transform.gameObject);
                }
            }
        }

        /// <summary>
        /// The CoreApp's band part: the saved band name, the signal-strength source, Bluetooth
        /// state, the connection adapter and the app-mode adapter, as one persistent object.
        /// </summary>
        protected static ForceBandConnectionAdapterBehaviour MakeBandCoreApp()
        {
            var coreApp = new GameObject("CoreApp");
            ForceBandConnectionAdapterBehaviour adapter = null;
            EngineHost.BuildObjects(() =>
            {
                adapter = AddBandCore(coreApp);
                Add<ForceBandAppModeAdapterBehaviour>(coreApp);
            });
            Object.DontDestroyOnLoad(coreApp);
            return adapter;
        }

        /// <summary>Shows a band near the phone and lets the app connect to it.</summary>
        protected static ForceBandToy ConnectThroughApp(ForceBandConnectionAdapterBehaviour adapter, string name = "FB-TEST")
        {
            Sim.SIM_addToy(2, name, -40);
            return ConnectCore(adapter).ForceBandToy;
        }
    }
}
