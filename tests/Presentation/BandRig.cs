using Connection;
using Connection.Behaviours;
using Scripts.Connection;
using Settings;
using UnityEngine;

namespace Tests.Presentation
{
    /// <summary>
    /// The band's side of a scene: the connection adapter and its helpers, connected to a simulated
    /// band, and the shared sensor stream.
    /// </summary>
    internal static class BandRig
    {
        public static ForceBandConnectionAdapterBehaviour Connect()
        {
            var connection = EngineTest.AddBandCore(new GameObject("CoreApp"));
            EngineTest.Make<ForceBandStreamingAdapterBehaviour>();
            Sim.SIM_addToy(2, "FB-PRESENT", -40);
            connection.ConnectOnDiscovery = true;
            return EngineTest.ConnectCore(connection);
        }

        /// <summary>The gesture adapter a device scene holds, listening to the connected band.</summary>
        public static void ListenForGestures()
        {
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            var connection = Connect();
            EngineTest.Make<ForceBandGestureAdapterBehaviour>("_connectionAdapter", connection);
            EngineHost.RunFrame();
        }

        /// <summary>The band makes a gesture; returns once the app's reporters could hear it.</summary>
        public static void Gesture(string type, Scripts.Gestures.Behaviours.AbstractGestureReporterBehaviour reporter)
        {
            var heard = false;
            System.EventHandler<System.EventArgs> onReported = (s, e) => heard = true;
            reporter.Reported += onReported;
            Sim.SIM_gesture(type);
            EngineTest.RunUntil(() => heard, "the band's " + type);
            reporter.Reported -= onReported;
        }
    }
}
