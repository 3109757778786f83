using Connection;
using Connection.Behaviours;
using Scripts.Connection;
using Settings;
using UnityEngine;

namespace Tests.Services
{
    /// <summary>
    /// The persistent object the entry scene holds for the band: the connection adapter and the
    /// helpers it is wired to, with the simulated band in reach.
    /// </summary>
    internal static class CoreApp
    {
        public const string BandName = "FB-TEST";

        public static GameObject Object { get; private set; }

        /// <summary>The adapter of a fresh CoreApp; the band is visible but not connected.</summary>
        public static ForceBandConnectionAdapterBehaviour Adapter()
        {
            Sim.SIM_addToy(2, BandName, -40);
            Object = new GameObject("CoreApp");
            return EngineTest.AddBandCore(Object);
        }

        /// <summary>A CoreApp whose adapter has connected to the band.</summary>
        public static ForceBandConnectionAdapterBehaviour ConnectedBand()
        {
            return EngineTest.ConnectCore(Adapter());
        }

        /// <summary>Adds one of the band's adapter singletons to the CoreApp.</summary>
        public static T Add<T>(params object[] fields) where T : Component
        {
            return EngineTest.Add<T>(Object, fields);
        }
    }
}
