/*
 * Builds, in code, the holocron inventory screen's object tree that a scene would normally hold,
 * so tests can show it through the factory. The constructor wires the screen prefab's components
 * to one another: one category creator serves both the hex layout manager and the populator, and
 * the module exposing the populator becomes the factory's view prefab. The category panel prefab
 * comes from a helper that builds five rarity sockets. The caller runs the first frame.
 */
using System.Collections.Generic;
using System.Linq;
using ForceAwarenessInventory;
using Scripts.Effects;
using Scripts.ForceAwarenessInventory;
using UnityEngine;
using UnityEngine.UI;

namespace Tests.Gameplay
{
    /// <summary>
    /// The holocron inventory screen: its module factory with the screen's prefab (category creator,
    /// hex layout and populator) and the category panel prefab, whose socket for each rarity has a
    /// count of dots and a new-card glow.
    /// </summary>
    public sealed class InventoryScreenRig
    {
        public readonly CardDialogRig Card = new CardDialogRig();
        public readonly InventoryModuleFactoryBehaviour Factory;
        public readonly Transform Parent = new GameObject("ModuleParent").transform;

        public InventoryScreenRig()
        {
            // The card inventory the panels read must exist before any of the screen's components
            // are added.
            GameplayScene.Inventory();
            var view = EngineHost.CreatePrefab("Inventory");
            view.AddComponent<RectTransform>();
            // Every Add sets the named serialized fields before the component's Awake runs. The
            // creator is then passed to the layout manager and the populator, so both work from
            // the same category prefab.
            var creator = EngineTest.Add<InventoryCategoryCreatorBehaviour>(view, "_categoryPrefab", Category());
            var grid = EngineTest.Add<HexagonGridBehaviour>(view, "_coordConverter", new HexagonCoordConverter());
            EngineTest.Add<CategoryHexGridLayoutManagerBehaviour>(view, "_hexGrid", grid, "_categoryCreator", creator, "_contentTransform", view.transform);
            var populator = EngineTest.Add<HexCategoryPopulatorBehaviour>(view, "_categoryCreator", creator);
            var module = EngineTest.Add<ForceAwarenessInventoryModuleBehaviour>(view, "_categoryPopulator", populator);
            // The shared card dialog is the screen's modal dialog, and Parent is where shown
            // modules go; the inventory test checks that each panel's grandparent is Parent.
            Factory = EngineTest.Make<InventoryModuleFactoryBehaviour>("_viewPrefab", module, "_modalDialog", Card.Dialog, "_moduleParent", Parent);
        }

        private static GameObject Category()
        {
            var category = EngineHost.CreatePrefab("Category");
            category.AddComponent<RectTransform>();
            var glowStorage = EngineTest.Add<FirstTimeGlowStorageBehaviour>(category);
            var newCards = EngineTest.Add<NewCardsStorageBehaviour>(category);
            var sockets = new List<Image>();
            var counts = new List<InventoryCountDisplayBehaviour>();
            // Five sockets, indexes 0 to 4, named Socket0 to Socket4.
            for (var i = 0; i < 5; i++)
            {
                var socket = GameplayScene.Child(category, "Socket" + i).AddComponent<Image>();
                var reporter = EngineTest.Add<CardTouchedReportedBehaviour>(socket.gameObject);
                var glow = GameplayScene.Child(socket.gameObject, "Glow");
                // The glow starts hidden, and the glow tests read exactly this object's
                // activeSelf.
                glow.SetActive(false);
                // All five sockets' glow controllers share the panel's one first-time-glow storage
                // and one new-cards storage.
                EngineTest.Add<FirstTimeGlowEffectControllerBehaviour>(socket.gameObject, "_glowEffect", glow, "_firstTimeGlowStorage", glowStorage,
                    "_newCardsStorage", newCards, "_animateAlpha", EngineTest.Add<AnimateImageAlphaBehaviour>(glow.AddComponent<Image>().gameObject));
                sockets.Add(socket);
                // Ten dot images per socket, all named "Dot" and hidden; the count display is
                // given the list to switch on.
                var dots = Enumerable.Range(0, 10).Select(d => GameplayScene.Child(socket.gameObject, "Dot").AddComponent<Image>()).ToList();
                dots.ForEach(dot => dot.gameObject.SetActive(false));
                counts.Add(EngineTest.Add<InventoryCountDisplayBehaviour>(socket.gameObject, "_dots", dots));
            }

            // One 1x1 sprite fills both the empty-hex and the missing-image fields.
            var blank = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
            // The category icon provider sits on its own child object, so the panel holds two icon
            // providers with different atlas paths.
            EngineTest.Add<InventoryCategoryBehaviour>(category, "_categoryTextField", category.AddComponent<Text>(),
                "_centerCategoryImage", GameplayScene.Child(category, "Icon").AddComponent<Image>(), "_cardImageSockets", sockets, "_countDisplays", counts,
                "_emptyHex", blank, "_missingImageSprite", blank,
                "_cardIconProvider", EngineTest.Add<CardIconProviderBehaviour>(category, "_atlasResourcesPath", "Cards/Icons"),
                "_categoryIconProvider", EngineTest.Add<CardIconProviderBehaviour>(GameplayScene.Child(category, "CategoryIcons"), "_atlasResourcesPath", "Cards/CategoryIcons"));
            return category;
        }

    }
}
