/*
 * Checks the splat decal on a holocron cube. In the full rig, its colour is taken from the held
 * holocron's rarity, and it glows and then fades to clear once the puzzle is solved. On a
 * hand-built cube, it changes from a start colour to a found colour as it turns toward the camera,
 * then flashes white and clears after a solved report.
 */
using System.Linq;
using ForceAwareness;
using Assets.Scripts.UI;
using Scripts.Effects;
using Scripts.ForceAwarenessInventory;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class HolocronDecalTests : EngineTest
    {
        [Fact]
        public void ASplatInTheCardsRarityColourGlowsOnTheCubeAndFadesOnceSolved()
        {
            var rig = new HolocronRig("legendary");
            RunUntil(() => rig.Source.UnopenedHolocronCount == 1, "the band's holocron count");
            var cube = rig.ShowCube();
            var decal = cube.GetComponentInChildren<DS_Decals>();
            var material = decal.CurrentMaterial;
            var rarity = CardInventorySingletonBehaviour.Instance.GetUnopenedHolocrons().Single().Rarity;
            Assert.Equal(rarity.Color, decal.CurrentMaterial.color);
            Assert.NotNull(decal.transform.Find("Decals Mesh Renderer"));
            var glows = new System.Collections.Generic.HashSet<float>();
            // Each frame adds the current glow value to the set. Add returns false when the value
            // is already in the set, so the wait ends only once the glow stops changing and the
            // cube has been destroyed.
            Assert.True(EngineHost.RunUntil(() => !glows.Add(material.GetFloat("_Glow")) && decal == null, 10f), "the opened cube to go");

            // More than ten distinct glow values means the fade ran over many frames, not in a
            // single step.
            Assert.True(glows.Count > 10);
            Assert.Equal(0f, material.GetFloat("_Glow"), 4);
            Assert.Equal(Color.clear, material.color);
        }
    
        [Fact]
        public void APlacedDecalWarmsAsItTurnsToTheCameraAndFlashesWhiteThenClearsWhenSolved()
        {
            Make<Camera>().transform.position = Vector3.zero;
            var cube = new GameObject("Holocron");
            cube.transform.position = new Vector3(0f, 0f, 5f);
            cube.AddComponent<MeshFilter>().sharedMesh = new Mesh();
            cube.AddComponent<MeshRenderer>();
            cube.AddComponent<SphereCollider>();
            var solved = Add<MonitorReportedBehaviour>(cube);
            var placement = new GameObject("DecalPlacement");
            placement.transform.SetParent(cube.transform);
            Add<DynamicDecalPlacement>(placement, "m_DecalsPrefab", EngineHost.CreatePrefab("Decals").AddComponent<DS_Decals>(),
                "_puzzleSolvedReporter", solved, "_startColor", Color.black, "_foundColor", Color.red, "_gameObjectToggler", Add<GameObjectTogglerRunnableBehaviour>(cube));
            EngineHost.RunFrames(2);
            var decal = cube.GetComponentInChildren<DS_Decals>();
            Assert.Equal(Color.black, decal.CurrentMaterial.color);

            // Turns the cube so that the placement's forward matches world forward. World forward
            // is the view direction of a default camera at the origin looking toward the cube at z
            // = 5.
            cube.transform.rotation = Quaternion.FromToRotation(placement.transform.forward, Vector3.forward) * cube.transform.rotation;
            EngineHost.RunFrame();
            Assert.Equal(Color.red, decal.CurrentMaterial.color);
            solved.Report();
            EngineHost.RunFrames(55);
            // 55 frames after the solved report the decal is white, and 55 frames later it is
            // clear.
            Assert.Equal(Color.white, decal.CurrentMaterial.color);
            EngineHost.RunFrames(55);
            Assert.Equal(Color.clear, decal.CurrentMaterial.color);
        }
    }
}
