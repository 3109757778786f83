// The start. The engine loads the app's first scene and calls its behaviours; this program does that
// part and no more: it registers, under the scene names the app uses, builders that create what
// those scenes hold (the objects, their components and serialized fields), sets the platform, loads
// the first scene and runs frames, printing the log. The band is the simulated one in libcore.so.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using AppFlow;
using AppFlow.Behaviours;
using AppFlow.Conditions;
using Connection;
using Assets.Scripts.AppFlow.Behaviours;
using Connection.Behaviours;
using FTUE;
using OBBDownloader;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Scripts.RateMeDialog;
using Scripts.Settings;
using Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities;

namespace Host
{
    public static class Program
    {
        private const string BandName = "FB-HOST";

        [DllImport("core")]
        private static extern int SIM_addToy(int type, string name, int rssi);

        private static GameObject _coreAppPrefab;

        /// <summary>Runs the app for the given number of frames (600 by default).</summary>
        public static int Main(string[] args)
        {
            var frames = args.Length > 0 ? int.Parse(args[0]) : 600;
            using (var ageServer = new Servers.AgeOfConsentServer { AgeOfConsent = 16 })
            {
                Start(ageServer.Url);
                for (var i = 0; i < frames; i++)
                {
                    EngineHost.RunFrame();
                    Thread.Sleep(2);
                }

                Summarize();
                EngineHost.Quit();
                EngineHost.Reset();
            }

            return 0;
        }

        /// <summary>
        /// Sets the engine up as the device would be (platform, scenes, the band on the table, the
        /// age service at the given address) and loads the first scene; frames do the rest.
        /// </summary>
        public static void Start(string ageServerUrl)
        {
            EngineHost.Reset();
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            EngineHost.MapUrl("https://age-check.example/", ageServerUrl);
            SIM_addToy(2, BandName, -45);

            _coreAppPrefab = BuildCoreAppPrefab();
            EngineHost.RegisterScene("Boot", BuildBoot);
            EngineHost.RegisterScene("NewEntryPoint", BuildEntryPoint);
            EngineHost.RegisterScene("MainMenu", BuildMainMenu);
            SceneManager.LoadScene("Boot");
        }

        /// <summary>The first scene: the boot behaviour picks the entry scene for the platform.</summary>
        private static void BuildBoot()
        {
            new GameObject("Boot").AddComponent<LoadPlatformDependentLevelBehaviour>();
        }

        /// <summary>
        /// The entry scene: it brings in CoreApp, connects the band and preloads the main menu,
        /// which it activates as soon as it is ready.
        /// </summary>
        private static void BuildEntryPoint()
        {
            Add<AutoLoadCoreAppBehaviour>(new GameObject("AppLoader"), "_coreAppPrefab", _coreAppPrefab);
            new GameObject("Connector").AddComponent<ConnectOnStartBehaviour>();

            var loading = new GameObject("Loading");
            var loader = Add<LoadAsyncSceneOnStartBehaviour>(loading, "_sceneName", "MainMenu", "_preconditions", new ConditionsV2.AbstractPassiveConditionBehaviour[0]);
            var onStart = loading.AddComponent<OnStartConditionBehaviour>();
            Add<SetScenesActiveOnConditionsMetBehaviour>(loading,
                "_asyncSceneLoaders", new[] { loader },
                "_startConditions", new ConditionsV2.AbstractActiveConditionBehaviour[] { onStart });
        }

        /// <summary>The main menu: here just the label with the connected band's name.</summary>
        private static void BuildMainMenu()
        {
            var label = new GameObject("BandName").AddComponent<Text>();
            Add<SetCurrentForceBandNameLabelBehaviour>(label.gameObject, "_label", label, "_format", "Connected to {0}");
        }

        /// <summary>
        /// CoreApp: the object kept across scenes that holds the singletons the app looks up: the
        /// band's connection adapter and scanner, Bluetooth state, settings, launch count and the
        /// age check.
        /// </summary>
        private static GameObject BuildCoreAppPrefab()
        {
            var coreApp = EngineHost.CreatePrefab("CoreApp");
            coreApp.AddComponent<DontDestroyOnLoadBehaviour>();
            coreApp.AddComponent<SytavanProductionStateProvider>();
            var names = coreApp.AddComponent<MyForceBandNamePrefManagerBehaviour>();
            var proximity = coreApp.AddComponent<ProximityProviderBehaviour>();
            coreApp.AddComponent<BluetoothStateDetectionAdapterBehaviour>();
            coreApp.AddComponent<RequestBluetoothStateOnStartBehaviour>();
            Add<ForceBandScannerFilterProviderBehaviour>(coreApp, "_namePrefManager", names);
            Add<ForceBandConnectionAdapterBehaviour>(coreApp, "_namePrefManager", names, "_proximityProvider", proximity);
            var launchCount = coreApp.AddComponent<LaunchCountProviderBehaviour>();
            Add<IncrementAppCountOnAwakeBehaviour>(coreApp, "_appCountSettings", launchCount);
            coreApp.AddComponent<SoundSettingsSingletonBehaviour>();
            coreApp.AddComponent<CheckForAgeOfConsentSingletonBehaviour>();
            coreApp.AddComponent<ExpectedConnectionStateTrackerBehaviour>();
            coreApp.AddComponent<RequiredConnectionStateProviderBehaviour>();
            coreApp.AddComponent<PreConnectionSceneProviderBehaviour>();
            coreApp.AddComponent<PostConnectionSceneProviderBehaviour>();
            return coreApp;
        }

        private static void Summarize()
        {
            var connection = AbstractConnectionAdapterBehaviour.Instance;
            var label = UnityEngine.Object.FindObjectOfType<Text>();
            Console.WriteLine("--- after " + Time.frameCount + " frames ---");
            Console.WriteLine("active scene:      " + SceneManager.GetActiveScene().name);
            Console.WriteLine("band connection:   " + connection.ConnectionState + (connection.ForceBandToy != null ? " (" + connection.ForceBandToy.Name + ")" : string.Empty));
            Console.WriteLine("launch count:      " + PlayerPrefs.GetInt("AppLaunchedCount"));
            Console.WriteLine("age of consent:    " + CheckForAgeOfConsentSingletonBehaviour.Instance.AgeOfConsentCheckStatus + " (" + CheckForAgeOfConsentSingletonBehaviour.Instance.AgeOfConsent + ")");
            Console.WriteLine("main menu label:   " + (label != null ? label.text : "(none)"));
        }

        /// <summary>Adds a component with its serialized fields set, as the scene data would.</summary>
        private static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
        {
            var component = gameObject.AddComponent<T>();
            for (var i = 0; i < fields.Length; i += 2)
            {
                for (var type = typeof(T); type != null; type = type.BaseType)
                {
                    var field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (field != null)
                    {
                        field.SetValue(component, fields[i + 1]);
                        break;
                    }
                }
            }

            return component;
        }
    }
}
