using Connection;
using Connection.Behaviours;
using ForceAwareness;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.Connection;
using Scripts.ForceAwareness;
using Scripts.ForceAwarenessInventory;
using StaticData;
using Settings;
using UnityEngine;
using WebServices;

namespace Tests.Gameplay
{
    /// <summary>
    /// The objects the app's scenes hold for the card and band features, built as a scene would
    /// build them.
    /// </summary>
    public static class GameplayScene
    {
        /// <summary>The card inventory singleton with the web interface it needs.</summary>
        public static CardInventorySingletonBehaviour Inventory()
        {
            var gameObject = new GameObject("Inventory");
            var web = EngineTest.Add<InventoryWebInterfaceSingletonBehaviour>(gameObject);
            return EngineTest.Add<CardInventorySingletonBehaviour>(gameObject, "_web", web);
        }

        /// <summary>
        /// The band's holocron adapter on a connected band holding the holocrons named (wire
        /// spellings, e.g. "rare") and no others, with the card inventory.
        /// </summary>
        public static ForceBandForceAwarenessAdapterBehaviour ForceAwareness(params string[] holocrons)
        {
            foreach (var rarity in new[] { "common", "uncommon", "rare", "epic", "legendary" })
            {
                Sim.SIM_set(rarity, System.Array.FindAll(holocrons, h => h == rarity).Length.ToString());
            }

            ConnectedBand();
            Inventory();
            var adapter = EngineTest.Make<ForceBandForceAwarenessAdapterBehaviour>();
            var counted = false;
            System.EventHandler<HolocronCountReceivedEventArgs> onCounts = (sender, e) => counted = true;
            adapter.HolocronCountReceived += onCounts;
            EngineTest.RunUntil(() => counted, "the counts the adapter asks for once connected");
            adapter.HolocronCountReceived -= onCounts;
            return adapter;
        }

        /// <summary>
        /// A holocron cube of the card whose open animation has begun, as once its puzzle is
        /// solved: shortly after, it opens the card through the getter and reports the opening.
        /// </summary>
        public static HolocronCubeBehaviour OpenedCube(IGetCards getter, int cardId)
        {
            var gameObject = new GameObject("Holocron");
            var animator = gameObject.AddComponent<Animator>();
            var controller = ComponentsHost.CreateAnimatorController("Holocron");
            ComponentsHost.AddState(controller, "Holocron_Open", 2f);
            animator.runtimeAnimatorController = controller;
            var glow = EngineTest.Add<DecalGlowModifier>(gameObject, "_material", new Material(Shader.Find("Decal")));
            var cube = EngineTest.Add<HolocronCubeBehaviour>(gameObject, "_animator", animator, "_decalGlow", glow, "_holocronMat", new Material(Shader.Find("Holocron")));
            cube.SetCardDef(StaticDataProvider.Instance.GetForceAwarenessCardDefinition(cardId));
            cube.CardGetter = getter;
            return cube;
        }

        /// <summary>Ticks the action as its graph would until it ends, and gives its result.</summary>
        public static Status Finish(ActionTask task, Component agent)
        {
            var status = task.ExecuteAction(agent, null);
            EngineTest.RunUntil(() => status != Status.Running || (status = task.ExecuteAction(agent, null)) != Status.Running, task.GetType().Name);
            return status;
        }

        public static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        /// <summary>The connection singletons, connected to a simulated band.</summary>
        public static ForceBandConnectionAdapterBehaviour ConnectedBand(string name = "FB-TEST")
        {
            var gameObject = new GameObject("Connection");
            EngineTest.Add<BluetoothStateDetectionAdapterBehaviour>(gameObject);
            var names = EngineTest.Add<MyForceBandNamePrefManagerBehaviour>(gameObject);
            var proximity = EngineTest.Add<ProximityProviderBehaviour>(gameObject);
            var connection = EngineTest.Add<ForceBandConnectionAdapterBehaviour>(gameObject, "_namePrefManager", names, "_proximityProvider", proximity);
            Sim.SIM_addToy(2, name, -40);
            connection.Connect();
            EngineTest.RunUntil(() => connection.ConnectionState == ConnectionState.Connected, "the band to connect");
            return connection;
        }
    }
}
