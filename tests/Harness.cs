using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Sytavan;
using Sytavan.Bridge;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The simulated band's own entry points (stubs/native/core.c): the person holding the band.
    /// </summary>
    public static class Sim
    {
        private const string Core = "core";

        [DllImport(Core)] public static extern void SIM_reset();
        [DllImport(Core)] public static extern int SIM_addToy(int type, string name, int rssi);
        [DllImport(Core)] public static extern void SIM_setRssi(string name, int rssi);
        [DllImport(Core)] public static extern void SIM_setConnectResult(string name, int state);
        [DllImport(Core)] public static extern void SIM_pressButton(string type);
        [DllImport(Core)] public static extern void SIM_gesture(string type);
        [DllImport(Core)] public static extern void SIM_touch(string location);
        [DllImport(Core)] public static extern void SIM_dropConnection();
        [DllImport(Core)] public static extern void SIM_failNextFirmwareUpdate();
        [DllImport(Core)] public static extern void SIM_failNextAudioUpload(int code);
        [DllImport(Core)] public static extern void SIM_setBluetooth(int on);
        [DllImport(Core)] public static extern int SIM_set(string key, string value);
        [DllImport(Core)] public static extern int SIM_receivedCount(string name);
        [DllImport(Core)] private static extern int SIM_get(string key, StringBuilder buffer, int length);
        [DllImport(Core)] private static extern int SIM_lastReceived(string name, StringBuilder buffer, int length);

        public static string Get(string key)
        {
            var buffer = new StringBuilder(1024);
            return SIM_get(key, buffer, buffer.Capacity) < 0 ? null : buffer.ToString();
        }

        public static string LastReceived(string name)
        {
            var buffer = new StringBuilder(4096);
            return SIM_lastReceived(name, buffer, buffer.Capacity) < 0 ? null : buffer.ToString();
        }
    }

    /// <summary>
    /// Base of every test: the engine, the SDK's statics and the simulated band start afresh.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            Reset();
        }

        public void Dispose()
        {
            Reset();
        }

        /// <summary>
        /// Destroying every object ends the SDK as quitting does (its event queue raises
        /// AppExiting); then the SDK's singletons are cleared so the next access starts it again.
        /// </summary>
        public static void Reset()
        {
            EngineHost.EchoLog = false;
            EngineHost.Reset();
            Sim.SIM_reset();
            SetStatic(typeof(ToyBox), "_instance", null);
            SetStatic(typeof(NativeBridge), "ReceivedSistr", null);
            SetStatic(typeof(Sytavan.Debug.DLog), "_minLogLevel", Sytavan.Debug.DLog.LogLevel.LowLevel);
        }

        public static void SetStatic(Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }

        public static object GetField(object target, string field)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                {
                    return info.GetValue(target);
                }
            }

            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static void SetField(object target, string field, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }

            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Runs frames until the condition holds; fails the test after a few seconds.</summary>
        public static void RunUntil(Func<bool> condition, string what = "the condition")
        {
            Assert.True(EngineHost.RunUntil(condition), "Timed out waiting for " + what);
        }

        /// <summary>Makes a toy visible, scans for it by name and returns it once ToyReady fires.</summary>
        public static T Connect<T>(int type, string name) where T : Toy
        {
            Sim.SIM_addToy(type, name, -40);
            IToy ready = null;
            EventHandler<ToyReadyEventArgs> onReady = (sender, e) => ready = e.Toy;
            ToyBox.Instance.ToyReady += onReady;
            ToyBox.Instance.SetFilter(new AnythingToyFilter());
            ToyBox.Instance.LookForToys((found, rssi) =>
            {
                if (found != name)
                {
                    return false;
                }

                ToyBox.Instance.StopLookingForToys();
                return true;
            });
            RunUntil(() => ready != null, "ToyReady");
            ToyBox.Instance.ToyReady -= onReady;
            return (T)ready;
        }

        /// <summary>
        /// Adds a component and sets its serialized fields (by field name, as a scene would hold
        /// them) before its Awake runs. Pass pairs: "_field", value, "_other", value …
        /// </summary>
        public static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
        {
            T component = null;
            EngineHost.BuildObjects(() =>
            {
                component = gameObject.AddComponent<T>();
                for (var i = 0; i < fields.Length; i += 2)
                {
                    SetField(component, (string)fields[i], fields[i + 1]);
                }
            });
            return component;
        }

        /// <summary>A new game object holding one component with the given serialized fields.</summary>
        public static T Make<T>(params object[] fields) where T : Component
        {
            return Add<T>(new GameObject(typeof(T).Name), fields);
        }

        /// <summary>
        /// The band objects the entry scene's CoreApp holds (saved band name, proximity ramp,
        /// Bluetooth state and the connection adapter wired to them), added to the given object.
        /// </summary>
        public static global::Connection.ForceBandConnectionAdapterBehaviour AddBandCore(GameObject core)
        {
            var names = Add<Settings.MyForceBandNamePrefManagerBehaviour>(core);
            var proximity = Add<global::Connection.Behaviours.ProximityProviderBehaviour>(core);
            Add<global::Connection.Behaviours.BluetoothStateDetectionAdapterBehaviour>(core);
            return Add<global::Connection.ForceBandConnectionAdapterBehaviour>(core, "_namePrefManager", names, "_proximityProvider", proximity);
        }

        /// <summary>Asks the app's adapter to connect and waits until the band is connected.</summary>
        public static T ConnectCore<T>(T adapter) where T : global::Connection.ForceBandConnectionAdapterBehaviour
        {
            adapter.Connect();
            RunUntil(() => adapter.ConnectionState == Scripts.Connection.ConnectionState.Connected, "the band to connect");
            return adapter;
        }

        public static ForceBandToy ConnectBand(string name = "FB-TEST")
        {
            return Connect<ForceBandToy>(2, name);
        }
    }
}
