/*
 * Exercises menu and layout behaviours: flow-control groups and transition sounds, the panning
 * camera and its curves, hex-grid placement and coordinate conversion, and the push-away
 * animation. Scenes are built from TopLevelScene helpers and advanced with EngineHost frames. The
 * expected values are traced from the scale, size and curve numbers set up in each test.
 */
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.TopLevel.TopLevelScene;

namespace Tests.TopLevel
{
    public class MenuLayoutTests : EngineTest
    {
        [Fact]
        public void FlowControlShowsTheAskedGroupClearsTheBackStackAndTakesTheOverriddenSound()
        {
            // The back stack is given an entry beforehand so that Instantiate can be seen to clear
            // it.
            var backStack = Make<AndroidBackStackBehaviour>();
            backStack.AddLabeledAction("settings", () => { });
            var prefab = EngineHost.CreatePrefab("flow prefab");
            var mainMenu = Child(prefab, "main menu");
            var backGroup = Child(prefab, "back");
            var button = Child(backGroup, "back button").AddComponent<Button>();
            var transition = Add<TransitionFinishPassthroughBehaviour>(button.gameObject, "_button", button);
            Add<FlowControlBehaviour>(prefab, "_mainMenuGroup", mainMenu, "_backButtonGroup", backGroup,
                "_transitions", new List<AbstractTransitionStarterBehaviour> { transition });
            var parent = new GameObject("menu root").transform;

            // Instantiate clones the prefab under the parent; MainMenu shows only the main-menu
            // group in the clone and hides the back group.
            var flow = FlowControlBehaviour.Instantiate(FlowControlBehaviour.FlowDirection.MainMenu, prefab, parent);
            var clone = flow.transform;
            Assert.Same(parent, clone.parent);
            Assert.True(clone.Find("main menu").gameObject.activeSelf);
            Assert.False(clone.Find("back").gameObject.activeSelf);
            Assert.Null(backStack.PopAction());

            var sound = Sound("whoosh");
            // The sound is overridden before switching to Back, and the click goes to the clone's
            // button rather than the prefab's, so the passthrough transition plays the override.
            flow.OverrideTransitionSound(sound);
            flow.Direction = FlowControlBehaviour.FlowDirection.Back;
            Assert.False(clone.Find("main menu").gameObject.activeSelf);
            var cloneButton = clone.Find("back/back button").gameObject;
            ExecuteEvents.Execute(cloneButton, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Assert.True(sound.IsPlaying);
        }

        [Fact]
        public void PanningCameraMovesToTheScaledTargetOverTheChosenCurvesTimeThenReportsTheEnd()
        {
            var far = new DistanceCurve();
            SetField(far, "_distance", 100f);
            SetField(far, "_moveTime", 2f);
            // Two curves are given; the far one has distance 100 and a two-second move time.
            var camera = Make<PanningCameraBehaviour>("_curves", new List<DistanceCurve> { new DistanceCurve(), far });
            camera.transform.localScale = new Vector3(2f, 2f, 1f);
            camera.transform.localPosition = new Vector3(0f, 0f, -10f);
            var finished = new List<Vector3>();
            camera.FinishedMove += (sender, e) => finished.Add(e.Position);

            // The target's x and y are multiplied by the camera's local scale (2, 2), giving (200,
            // 100); its z of 5 is ignored and the camera keeps z = -10.
            camera.MoveToPosition(new Vector3(100f, 50f, 5f));
            // Fifty frames leave the pan about halfway, near (100, 50, -10), still moving and with
            // no FinishedMove raised yet.
            EngineHost.RunFrames(50);
            Assert.True(camera.IsMoving);
            AssertNear(new Vector3(100f, 50f, -10f), camera.transform.localPosition, 0.5f);
            Assert.Empty(finished);

            RunUntil(() => !camera.IsMoving, "the end of the pan");
            Assert.Equal(new Vector3(200f, 100f, -10f), camera.transform.localPosition);
            // FinishedMove is raised once, carrying the final position.
            Assert.Equal(new[] { new Vector3(200f, 100f, -10f) }, finished);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AfterAPanTheItemIsNearTheScreenCentreWhetherTheCameraOrTheWorldMoves(bool movingWorld)
        {
            // With the moving-world flag set, the behaviour moves its own transform the opposite
            // way, so x ends at -300 instead of 300, yet the item still counts as near the centre
            // within the near distance of 10.
            var camera = Make<PanningCameraBehaviour>("_movingWorldInsteadOfCamera", movingWorld, "_nearDistance", 10f);
            var item = new Vector3(300f, -120f, 0f);
            Assert.False(camera.IsPositionNearScreenCenter(item));

            camera.MoveToPosition(item);
            RunUntil(() => !camera.IsMoving, "the end of the pan");

            Assert.True(camera.IsPositionNearScreenCenter(item));
            Assert.Equal(movingWorld ? -300f : 300f, camera.transform.localPosition.x);
        }

        [Fact]
        public void HexGridPlacesTheTilesAndFillsTheCellsAroundThemWithEmptyHexagons()
        {
            var tile = new GameObject("card tile");
            // One tile at cell (1, 1) with an empty-hexagon radius of 1 should fill the 3 by 3
            // block of columns 0 to 2 and rows 0 to 2, the tile's own cell included, for nine
            // keys.
            var pair = new HexagonPositionGameObjectPair { HexagonPosition = new HexagonPosition(1, 1), HexagonObject = tile };
            var canvas = new GameObject("canvas").AddComponent<Canvas>();
            canvas.scaleFactor = 2f;
            var grid = Make<HexagonGridBehaviour>("_emptyHexagonPrefab", new GameObject("empty hexagon"), "_emptyHexagonRadius", 1,
                "_canvas", canvas, "_coordConverter", new HexagonCoordConverter(100f, true),
                "_serializedHexagons", new List<HexagonPositionGameObjectPair> { pair });
            grid.transform.position = new Vector3(10f, 0f, 0f);

            EngineHost.RunFrame();

            var expected = new List<HexagonPosition>();
            for (var column = 0; column <= 2; column++)
            {
                for (var row = 0; row <= 2; row++)
                {
                    expected.Add(new HexagonPosition(column, row));
                }
            }

            // Keys are sorted by their text form because the dictionary gives no fixed order.
            Assert.Equal(expected.OrderBy(p => p.ToString()), grid.Hexagons.Keys.OrderBy(p => p.ToString()));
            // Width is sqrt(3) * 100 and rows are 150 apart; odd row 1 is shifted half a width, so
            // the tile sits at 1.5 widths, then the canvas scale of 2 and the grid's x of 10 are
            // applied.
            AssertNear(new Vector3(10f + 2f * 100f * Mathf.Sqrt(3f) * 1.5f, 2f * 150f, 0f), tile.transform.position);
            // Even row 2 is not shifted, so cell (2, 2) is at 2 widths across and 300 up, before
            // the scale of 2 and the offset of 10.
            AssertNear(new Vector3(10f + 2f * 100f * Mathf.Sqrt(3f) * 2f, 2f * 300f, 0f), grid.Hexagons[new HexagonPosition(2, 2)].transform.position);
        }

        /// <summary>
        /// 173.205 is sqrt(3) * 100, one width. Row -1 gets the same half-width shift as row 1 (-2
        /// - 0.5 = -2.5 widths); with pointUp off, columns are 150 apart and odd column 1 is lifted
        /// half a width.
        /// </summary>
        [Theory]
        [InlineData(true, true, -1, 1, -0.5f * 173.205f, 150f)]
        [InlineData(true, false, 1, 1, 0.5f * 173.205f, 150f)]
        [InlineData(true, false, -2, -1, -2.5f * 173.205f, -150f)]
        [InlineData(false, true, 1, 1, 150f, 1.5f * 173.205f)]
        public void HexCoordinatesShiftOddRowsOrColumnsEitherWayAndTreatNegativeOnesLikePositiveOnes(bool pointUp, bool offsetOdd, int column, int row, float x, float y)
        {
            var converter = new HexagonCoordConverter(100f, offsetOdd) { IsPointUp = pointUp };

            AssertNear(new Vector3(x, y, 0f), converter.GetWorldCoords(column, row, Vector3.zero));
        }

        [Fact]
        public void PushAwayMovesEachObjectButTheOriginAwayFromItOverTheTime()
        {
            // The curve is linear over one second, and each object's offset from the origin is
            // scaled by the distance of 3: right moves from 3 to 9 and above from y 1 to 4.
            var push = Make<PushAwayBehaviour>("_time", 1f, "distance", 3f, "_curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            var origin = new GameObject("origin");
            origin.transform.position = new Vector3(1f, 0f, 0f);
            var right = new GameObject("right");
            right.transform.position = new Vector3(3f, 0f, 0f);
            var above = new GameObject("above");
            above.transform.position = new Vector3(1f, 1f, 0f);

            push.PushAwayFrom(origin, new List<GameObject> { origin, right, above });
            // Twenty-six frames reach about halfway, so right is near x = 6.
            EngineHost.RunFrames(26);
            AssertNear(new Vector3(6f, 0f, 0f), right.transform.position, 0.2f);

            EngineHost.RunFrames(30);
            Assert.Equal(new Vector3(9f, 0f, 0f), right.transform.position);
            Assert.Equal(new Vector3(1f, 4f, 0f), above.transform.position);
            // The origin is in the list but is never moved.
            Assert.Equal(new Vector3(1f, 0f, 0f), origin.transform.position);
        }
    }
}
