/*
 * Tests drive the game only through text commands (click, move, wait, scroll, key) sent to
 * Program.Run, then inspect the live scene with FindObjectOfType and Engine.Scene. Screen
 * coordinates are derived from the main camera's current position, so clicks land on world points
 * even after the camera scrolls. Because placement state is static and the scene is shared, tests
 * run one at a time, and the constructor resets that state before each game starts. Place clicks a
 * socket, a root selector and an aim point, in that order, which is the sequence a placement
 * needs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.Object;
using Type = RootScript.RootType;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a new game of the example's scene, seed 1, through the example's commands.
public class GameTests
{
    // A root's length from the first socket, with no rock in the way under seed 1.
    static readonly Vector3 Free = new Vector3(-9, -22, 0);

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset and fresh start run before each
    /// one.
    /// </summary>
    public GameTests()
    {
        // Placement state is static and outlives a scene load, as in the engine.
        RootPlacementController.selectedSocket = null;
        RootPlacementController.rootBeingPlaced = null;
        RootPlacementController.rootGhost = null;
        // The seed fixes spawn positions; Free and the rock counts below depend on seed 1.
        Program.Start(1);
    }

    /// <summary>
    /// Output of each command is discarded; tests check scene state instead.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command, TextWriter.Null);
    }

    // The screen pixel over a world point: 10 to a unit around the camera.
    static string At(Vector3 world)
    {
        Vector3 offset = world - Camera.main.transform.position;
        // World y grows upward but the pixel y tracks it directly, so a point 2 right and 3 below
        // the camera gives "420 270".
        return Math.Round(400 + offset.x * 10) + " " + Math.Round(300 + offset.y * 10);
    }

    static void Click(Vector3 world) => Run("click " + At(world));

    static LeavesScript Leaves => FindObjectOfType<LeavesScript>();

    static SocketScript FirstSocket => FindObjectOfType<SocketScript>();

    static RootScript Ghost => RootPlacementController.rootGhost;

    /// <summary>
    /// Single throws unless exactly one selector offers the type, so a missing or duplicated
    /// selector fails the test here.
    /// </summary>
    static Vector3 Selector(Type type) => FindObjectsOfType<RootSelector>().Single(s => s.rootPrefab.Type == type).transform.position;

    static void Place(SocketScript socket, Type type, Vector3 aim)
    {
        // The socket must be chosen first; clicking a selector with no socket selected makes no
        // ghost.
        Click(socket.transform.position);
        Click(Selector(type));
        Click(aim);
    }

    /// <summary>
    /// Matches the exact object name, so spawned copies are counted by their "(Clone)" suffix.
    /// </summary>
    static int Count(string name) => Engine.Scene.Count(go => go.name == name);

    [Fact]
    public void HaloPulsesBetweenMinAndMaxEveryFreqSecondsAndIsMaxOnceSteady()
    {
        Blink halo = FindObjectOfType<Blink>();
        SpriteRenderer sprite = halo.GetComponent<SpriteRenderer>();
        // freq 1 s is 50 frames.
        var alphas = Enumerable.Range(0, 51).Select(_ => { Run("wait 1"); return sprite.color.a; }).ToList();
        // Fifty-one one-step samples cover the 50-frame period, so both extremes appear.
        Assert.InRange(alphas.Min(), halo.min, halo.min + 0.01f);
        Assert.InRange(alphas.Max(), halo.max - 0.01f, halo.max);
        // The first and last samples are one full period apart and so should match.
        Assert.Equal(alphas[0], alphas[50], 3);
        // Clicking the halo makes it stop pulsing; after the wait its alpha sits exactly at max.
        Click(halo.transform.position);
        Run("wait 7");
        Assert.Equal(halo.max, sprite.color.a);
    }

    [Fact]
    public void SpawnersNumberThemselvesAndFillTheirPointsWithWaterAndRocks()
    {
        Run("wait 1");
        Spawner[] spawners = FindObjectsOfType<Spawner>();
        Assert.Equal(new[] { 1, 2, 3 }, spawners.Select(s => s.layer));
        // Of four points, one water node and two rocks took three.
        Assert.All(spawners, s => Assert.Single(s.spawnLocations));
        // Three spawners with two rocks each.
        Assert.Equal(6, Count("rock(Clone)"));
        // 5 + 2 × 1..3 above layer 10.
        Assert.Equal(3, FindObjectsOfType<ResourceAmount>().Count(w => w.HarvestableAmount >= 7 && w.HarvestableAmount <= 11));
    }

    [Fact]
    public void DeeperLayersGetMoreRocksAndRicherWater()
    {
        // Spawners number their layers after this total, giving 35 to 37.
        GameManager.Instance.totalLayers = 34;
        SO_SpawnData data = FindObjectOfType<Spawner>().data;
        // Every entry is 1..3, so any layer's lookup yields the same range.
        data.waterValueRandomRange = Enumerable.Repeat(new Vector2(1, 3), 38).ToArray();
        data.numberOfRocksPerLayer = 1;
        Run("wait 1");
        Assert.Equal(new[] { 35, 36, 37 }, FindObjectsOfType<Spawner>().Select(s => s.layer));
        // Six rocks although one per layer was set shows depth adds rocks.
        Assert.Equal(6, Count("rock(Clone)"));
        // (5 + 3 per 10 layers) + (2 + 1 per 30 layers) × 1..3.
        Assert.All(FindObjectsOfType<ResourceAmount>(), w => Assert.InRange(w.HarvestableAmount, 17, 23));
    }

    [Fact]
    public void DigitIconsShowTheLeafCount()
    {
        // 257 splits into 7 ones, 5 tens and 2 hundreds of active icons.
        Leaves.setLeaves(257);
        Assert.Equal(7, Leaves.one.Count(icon => icon.gameObject.activeSelf));
        Assert.Equal(5, Leaves.ten.Count(icon => icon.gameObject.activeSelf));
        Assert.Equal(2, Leaves.hundred.Count(icon => icon.gameObject.activeSelf));
    }

    [Fact]
    public void ClosingTheLastSocketTurnsTheRootsBrownAndShowsOnlyTheNewGameBlink()
    {
        RootScript stem = FindObjectOfType<RootScript>();
        // An extractor opens no sockets, so placing one in the only open socket leaves none.
        Place(FirstSocket, Type.EXTR, Free);
        RootScript extractor = FindObjectsOfType<RootScript>().Single(r => r.Type == Type.EXTR);
        Assert.Same(extractor.brownSprite, extractor.endings[0].sprite);
        // The stem keeps its green ending; only the new extractor turns brown.
        Assert.Same(stem.greenSprite, stem.endings[0].sprite);
        Assert.All(FindObjectsOfType<RootFilamentScript>(), f => Assert.Same(f.brown, f.thisRoot.spriteShape));
        Assert.False(Leaves.GreenPlant.activeSelf);
        Assert.True(Leaves.BrownPlant.activeSelf);
        Assert.Equal(new[] { Leaves.newGameBlink }, FindObjectsOfType<Blink>());
    }

    [Theory]
    [InlineData(2, false)]
    [InlineData(1, true)]
    public void RunningOutOfLeavesEndsTheGame(int leaves, bool over)
    {
        // A ONE root at the first socket costs 1 leaf: 2 leaves leave 1 and play goes on, 1 leaves
        // 0 and the game ends.
        Leaves.leaves = leaves;
        Place(FirstSocket, Type.ONE, Free);
        Assert.Equal(over, Leaves.BrownPlant.activeSelf);
    }

    [Fact]
    public void ClickOnThePlantStartsANewGameOnlyAfterGameOver()
    {
        LeavesScript plant = Leaves;
        Click(plant.transform.position);
        // Before game over the click leaves the same plant in place.
        Assert.Same(plant, Leaves);
        Place(FirstSocket, Type.EXTR, Free);
        Click(plant.transform.position);
        // After game over the click reloads the scene with a new plant of 20 leaves and no
        // extractor.
        Assert.NotSame(plant, Leaves);
        Assert.Equal(20, Leaves.leaves);
        Assert.DoesNotContain(FindObjectsOfType<RootScript>(), r => r.Type == Type.EXTR);
        Click(FirstSocket.transform.position);
        Click(Selector(Type.ONE));
        // Placement works again, which needs the static state cleared on reload.
        Assert.NotNull(Ghost);
    }

    [Fact]
    public void ARootIsChosenForASocketAimedAndPlaced()
    {
        SocketScript socket = FirstSocket;
        RootSelector[] selectors = FindObjectsOfType<RootSelector>();
        Click(Selector(Type.ONE));
        Assert.Null(Ghost);
        Click(socket.transform.position);
        // A selected socket's halo shows steadily, not blinking.
        Assert.True(socket.halo.gameObject.activeSelf && !socket.halo.blinking);
        Assert.All(selectors, s => Assert.True(s.halo.gameObject.activeSelf));
        Click(Selector(Type.ONE));
        RootScript ghost = Ghost;
        // The ghost starts at the socket's pivot.
        Assert.Equal(socket.pivot.position, ghost.transform.position);
        Assert.All(selectors, s => Assert.False(s.halo.gameObject.activeSelf));
        Run("move " + At(Free));
        // Moving the pointer drags the ghost's end socket to it.
        Assert.Equal(At(Free), At(ghost.sockets[0].transform.position));
        Assert.Same(ghost.greenSprite, ghost.endings[0].sprite);
        Click(Free);
        // One leaf spent, and the ONE root adds one socket.
        Assert.Equal((19, 1), (Leaves.leaves, Leaves.sockets));
        SocketScript next = ghost.sockets[0];
        Assert.Equal(new[] { next }, RootPlacementController.sockets);
        Assert.True(next.halo.gameObject.activeSelf && next.halo.blinking);
        Click(next.transform.position);
        Assert.Same(next, RootPlacementController.selectedSocket);
        // Aimed straight down, the turned root's filament bends that way in its own frame.
        Click(Selector(Type.ONE));
        Run("move " + At(next.transform.position + new Vector3(0, -15, 0)));
        Vector3 tangent = next.rootFilament.thisRoot.spline.GetLeftTangent(1);
        // Aimed 15 units straight down from a turned root, the tangent is (-3, 4) in the root's
        // local frame, not (0, -1).
        Assert.Equal(-3, tangent.x, 2);
        Assert.Equal(4, tangent.y, 2);
    }

    [Theory]
    [InlineData(Type.ONE, -10, 19, 1)]
    [InlineData(Type.ONE, -190, 18, 1)]
    [InlineData(Type.TWO, -10, 18, 2)]
    [InlineData(Type.THREE, -10, 17, 3)]
    [InlineData(Type.EXTR, -10, 17, 0)]
    [InlineData(Type.EXTR, -600, 14, 0)]
    public void CostAndSocketsFollowTheLayerAndTheType(Type type, float pivotY, int leaves, int sockets)
    {
        // Moving the pivot changes the depth that sets the cost.
        FirstSocket.pivot.position = new Vector3(0, pivotY, 0);
        Place(FirstSocket, type, Free);
        Assert.Null(Ghost);
        // Cost rises with depth (1 at -10, 2 at -190, 6 for an extractor at -600); ONE, TWO and
        // THREE add that many sockets, an extractor none.
        Assert.Equal((leaves, sockets), (Leaves.leaves, Leaves.sockets));
    }

    [Fact]
    public void ARootTouchingARockIsBrownAndRefused()
    {
        Run("wait 1");
        // Puts a rock right where the root will end.
        Engine.Scene.First(go => go.name == "rock(Clone)").transform.position = Free;
        Place(FirstSocket, Type.ONE, Free);
        Assert.Same(Ghost.brownSprite, Ghost.endings[0].sprite);
        Assert.Same(Ghost.sockets[0].rootFilament.brown, Ghost.sockets[0].rootFilament.thisRoot.spriteShape);
        // A refused ghost charges nothing.
        Assert.Equal(20, Leaves.leaves);
        Click(new Vector3(12, -1, 0));
        Assert.Null(Ghost);
        // A click at another point clears the ghost, and one leaf is then gone.
        Assert.Equal(19, Leaves.leaves);
    }

    [Fact]
    public void AnExtractorOnWaterAddsItsAmountOnce()
    {
        Run("wait 1");
        ResourceAmount water = FindObjectOfType<ResourceAmount>();
        // The amount is truncated to whole leaves.
        int amount = (int)water.HarvestableAmount;
        Place(FirstSocket, Type.TWO, water.transform.position);
        // The harvest covers a cost that takes every leaf, so the game goes on.
        Leaves.leaves = 3;
        Place(RootPlacementController.sockets[0], Type.EXTR, water.transform.position);
        Assert.Equal(3 - 3 + amount, Leaves.leaves);
        Assert.False(Leaves.BrownPlant.activeSelf);
        Place(RootPlacementController.sockets[0], Type.EXTR, water.transform.position);
        RootScript second = FindObjectsOfType<RootScript>().Last(r => r.Type == Type.EXTR);
        Assert.True(second.colliders[0].IsTouchingLayers(LayerMask.GetMask("ResourceNode")));
        // The second extractor touches the same water but only pays its cost; the node yields
        // once.
        Assert.Equal(3 - 6 + amount, Leaves.leaves);
    }

    [Fact]
    public void CameraScrollsByEdgeAndWheelWithinItsHeightsAndFillsTheSoil()
    {
        VerticalScroller scroller = FindObjectOfType<VerticalScroller>();
        Transform camera = scroller.transform;
        // At an edge 1 unit a frame, and 5 a notch of the wheel.
        Run("move 400 5", "wait 9");
        // Ten frames at the bottom edge move the camera 10 units down.
        Assert.Equal(-35, camera.position.y, 3);
        Run("move 400 595", "wait 4");
        Assert.Equal(-30, camera.position.y, 3);
        Run("move 400 300", "scroll -2");
        Assert.Equal(-40, camera.position.y, 3);
        Run("scroll -100");
        // A large scroll clamps at minHeight, and soil tiles are spawned down to it.
        Assert.Equal(scroller.minHeight, camera.position.y);
        Assert.Contains(Engine.Scene, go => go.name == "rock tile(Clone)" && go.transform.position.y <= scroller.minHeight);
        Run("scroll 100");
        Assert.Equal(scroller.maxHeight, camera.position.y);
        var bands = FindObjectsOfType<SpriteRenderer>().Where(b => b.gameObject.name == "background band(Clone)");
        // Bands are 10 units apart and cycle three colours, so a band at y = -20 uses colour 2.
        Assert.All(bands, b => Assert.Equal(scroller.backgroundColors[(int)Math.Round(-b.transform.position.y / 10) % 3], b.color));
    }

    [Fact]
    public void ClickOnAnInteractiveRootSpawnsAPreviewUnderItAndCentresTheCamera()
    {
        Root sprout = FindObjectsOfType<Root>().Single(r => r.canInteract);
        Click(sprout.transform.position);
        // The click spawns two child roots under the sprout.
        Assert.Equal(2, sprout.childrenRoots.Length);
        // The camera now centres on the sprout.
        Assert.Equal("400 300", At(sprout.transform.position));
        // The preview is now on top, and it cannot interact.
        Click(sprout.transform.position);
        // The preview on top takes the second click and cannot interact, so no roots are added.
        Assert.Equal(2, FindObjectsOfType<Root>().Length);
    }

    [Fact]
    public void AAndDTurnTheControllerWithinMaxRotation()
    {
        Transform controller = FindObjectOfType<PlayerController>().transform;
        Run("key D 10");
        // Ten frames of D give 20 degrees.
        Assert.Equal(20, controller.eulerAngles.z, 3);
        Run("key D 30");
        // Turning stops near maxRotation, about 30 degrees.
        Assert.InRange(controller.eulerAngles.z, 29, 30);
        Run("key A 60");
        // A turns past zero; eulerAngles reports -30 as 330.
        Assert.InRange(controller.eulerAngles.z, 330, 331);
    }
}
