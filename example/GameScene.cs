/*
 * Build creates every object of the game in one pass and is run by SceneManager.LoadScene once
 * Program registers it for build index 0. While it runs, Engine holds back every Awake, so the
 * fields set after each AddComponent are in place before any script wakes. Objects made with
 * Engine.Prefab stay out of the scene until something instantiates them; all others go straight
 * into it. Small helpers create a positioned object, then add a placeholder sprite, a box collider
 * or a blinking marker to it, and MakeRoot assembles whole roots from them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Builds in code what the game's scene and prefabs hold, with the inspector values the scripts read.
/// World units: the plant stands at y = 0 and the soil goes down; sprites are blank placeholders.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // The camera starts at y = -25, equal to scroller.maxHeight. With orthographicSize 30 the
        // view is 60 units tall, from y = -55 to 5. On the stub's 600 pixel high screen that is
        // 0.1 units per pixel.
        GameObject camera = Make("Main Camera", null, 0, -25, -10);
        camera.AddComponent<Camera>().orthographicSize = 30;
        VerticalScroller scroller = camera.AddComponent<VerticalScroller>();
        scroller.enableEdgeScrolling = true;
        scroller.maxHeight = -25;
        scroller.minHeight = -160;
        scroller.edgeSize = 20;
        scroller.scrollSpeed = 50;
        scroller.rockPrefab = Engine.Prefab("rock tile");
        // The renderer Show returns is dropped here; only the sprite is added to the prefab.
        Show(scroller.rockPrefab, "rock tile");
        scroller.rockPrefabHeight = 20;
        scroller.currentRockDepth = -10;
        scroller.backgroudPrefab = Show(Engine.Prefab("background band"), "background band");
        scroller.backgroundPrefabHeight = 10;
        scroller.backgroundColors = new List<Color> { new Color(0.5f, 0.35f, 0.2f, 1), new Color(0.4f, 0.3f, 0.2f, 1), new Color(0.3f, 0.25f, 0.2f, 1) };

        Make("Game Manager", null, 0, 0).AddComponent<GameManager>();

        // In the stub LayerMask table, "ResourceNode" is layer 7 and "Obstacles" (below) is layer
        // 6.
        GameObject water = Engine.Prefab("water node");
        water.AddComponent<ResourceAmount>();
        water.layer = LayerMask.NameToLayer("ResourceNode");
        Show(water, "water node");
        Box(water, 6, 6);
        GameObject rock = Engine.Prefab("rock");
        rock.layer = LayerMask.NameToLayer("Obstacles");
        Show(rock, "rock");
        Box(rock, 6, 6);
        // One SO_SpawnData instance is shared by all three spawners, so a change to it reaches
        // every soil layer. waterValueRandomRange holds four entries, each (1, 3).
        var spawnData = new SO_SpawnData
        {
            ResourceNodesPrefabs = new List<GameObject> { water },
            RockPrefabs = new List<GameObject> { rock },
            waterValueBase = 5,
            waterValueMultiplier = 2,
            waterValueRandomRange = Enumerable.Repeat(new Vector2(1, 3), 4).ToArray(),
            waterSpawnRate1 = 100,
            numberOfRocksPerLayer = 2
        };
        for (int i = 1; i <= 3; i++)
        {
            // Layers sit 50 units apart: i = 1, 2, 3 gives y = -39, -89, -139. The spawn points
            // are local offsets, so layer 1's points land at (±15, -35) and (±15, -43).
            GameObject layer = Make("soil layer " + i, null, 0, -39 - 50 * (i - 1));
            Spawner spawner = layer.AddComponent<Spawner>();
            spawner.data = spawnData;
            spawner.spawnLocations = new List<GameObject>
            {
                Make("spawn point", layer.transform, -15, 4), Make("spawn point", layer.transform, 15, 4),
                Make("spawn point", layer.transform, -15, -4), Make("spawn point", layer.transform, 15, -4)
            };
        }

        GameObject plant = Make("Plant", null, 0, 0);
        Box(plant, 10, 6);
        LeavesScript leaves = plant.AddComponent<LeavesScript>();
        leaves.leaves = 20;
        leaves.sockets = 1;
        // Show returns the renderer, and its gameObject is the child just made, so each plant
        // state is a separate child of the plant that can be switched on and off.
        leaves.GreenPlant = Show(Make("green plant", plant.transform, 0, 0), "green plant").gameObject;
        leaves.BrownPlant = Show(Make("brown plant", plant.transform, 0, 0), "brown plant").gameObject;
        leaves.BrownPlant.SetActive(false);
        // Each row holds nine renderers at x = -14 to -6. The rows sit at local y = 2, 0 and -2
        // for one, ten and hundred.
        leaves.one = Digits(plant, "one", 2);
        leaves.ten = Digits(plant, "ten", 0);
        leaves.hundred = Digits(plant, "hundred", -2);
        leaves.newGameBlink = Halo(plant.transform, new Vector2(0, 5), "new game");
        leaves.newGameBlink.gameObject.SetActive(false);
        // The stem's origin is at (0, -3) and its single end is at local (0, -7), so its one
        // socket sits at world (0, -10). That socket's halo is the only one switched on at start.
        RootScript stem = MakeRoot(Make("stem", null, 0, -3), RootScript.RootType.ONE, new Vector2(0, -7));
        stem.ignoreGameOver = true;
        stem.sockets[0].halo.gameObject.SetActive(true);

        // The placement controller gets a new list holding the stem's sockets, so later changes to
        // either list do not reach the other.
        Make("Root Placement", null, 0, 0).AddComponent<RootPlacementController>().initialSockets = new List<SocketScript>(stem.sockets);
        // Row i lists the ends for the RootType whose value is i; the loop below casts i to pick
        // the type.
        Vector2[][] ends =
        {
            new[] { new Vector2(0, -15) },
            new[] { new Vector2(-6, -13), new Vector2(6, -13) },
            new[] { new Vector2(-8, -12), new Vector2(0, -15), new Vector2(8, -12) },
            new[] { new Vector2(0, -15) }
        };
        for (int i = 0; i < 4; i++)
        {
            var type = (RootScript.RootType)i;
            // Selectors are children of the camera, so they move with it. Local z = 9 under the
            // camera's -10 puts them at world z = -1. Engine.ColliderAt prefers the lowest z, so a
            // click on a selector wins over an overlapping object at z = 0. Their local y is 20,
            // 12, 4 and -4.
            GameObject selector = Make("selector " + type, camera.transform, 35, 20 - 8 * i, 9);
            Show(selector, "selector " + type);
            Box(selector, 5, 5);
            RootSelector rootSelector = selector.AddComponent<RootSelector>();
            rootSelector.halo = Halo(selector.transform, Vector2.zero, "halo");
            rootSelector.halo.gameObject.SetActive(false);
            // Each root prefab is named after its type, and only the copies made from it enter the
            // scene.
            rootSelector.rootPrefab = MakeRoot(Engine.Prefab(type.ToString()), type, ends[i]);
        }

        // The preview root is a prefab tagged "Root". It is the only entry in the player's
        // RootTypes.
        GameObject previewRoot = Engine.Prefab("preview root");
        previewRoot.tag = "Root";
        previewRoot.AddComponent<Root>();
        Show(previewRoot, "preview root");
        Box(previewRoot, 4, 4);
        GameObject controller = Make("Player Controller", null, -30, -15);
        Show(controller, "arrow");
        PlayerController player = controller.AddComponent<PlayerController>();
        player.RootTypes = new SO_RootTypes { root = new[] { previewRoot } };
        player.maxRotation = 30;
        player.rotationSmoothness = 2;
        // The sprout is 30 units right of the camera centre, which at 0.1 units per pixel is
        // screen point (700, 300) before any scrolling.
        GameObject sprout = Make("sprout", null, 30, -25);
        sprout.tag = "Root";
        sprout.AddComponent<Root>().canInteract = true;
        Show(sprout, "sprout");
        Box(sprout, 4, 4);
    }

    /// <summary>
    /// SetParent runs before localPosition is set, so x, y and z are always relative to the parent,
    /// or to the world when parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static SpriteRenderer Show(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        // Each sprite is a new placeholder that differs only by name, so output can tell objects
        // apart by sprite name.
        renderer.sprite = new Sprite { name = sprite };
        return renderer;
    }

    static Collider2D Box(GameObject go, float width, float height)
    {
        Collider2D box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static List<SpriteRenderer> Digits(GameObject plant, string name, float y)
    {
        // Range(1, 9) yields 1 to 9, so x runs from -14 to -6. Every digit in a row shares the
        // sprite "leaf " plus the row name.
        return Enumerable.Range(1, 9).Select(i => Show(Make(name + " " + i, plant.transform, -15 + i, y), "leaf " + name)).ToList();
    }

    static Blink Halo(Transform parent, Vector2 at, string sprite)
    {
        // The marker object takes the sprite's name as its own name.
        GameObject go = Make(sprite, parent, at.x, at.y);
        Show(go, sprite);
        Blink blink = go.AddComponent<Blink>();
        blink.min = 0.25f;
        blink.max = 1;
        blink.freq = 1;
        blink.blinking = true;
        return blink;
    }

    // A root grows down from its object's origin. Each end has a box, the first of the colliders for
    // an extractor's tip, two boxes on the way to it, an ending, and but for an extractor a socket
    // whose filament runs from the origin, whose pivot is at the end and whose halo shows once placed.
    static RootScript MakeRoot(GameObject go, RootScript.RootType type, params Vector2[] ends)
    {
        Show(go, "root " + type);
        RootScript root = go.AddComponent<RootScript>();
        root.Type = type;
        root.greenSprite = new Sprite { name = "ending green" };
        root.brownSprite = new Sprite { name = "ending brown" };
        root.sockets = new List<SocketScript>();
        root.colliders = new List<Collider2D>();
        root.endings = new List<SpriteRenderer>();
        var green = new SpriteShape { name = "filament green" };
        var brown = new SpriteShape { name = "filament brown" };
        foreach (Vector2 end in ends)
        {
            GameObject ending = Make("ending", go.transform, end.x, end.y);
            root.endings.Add(ending.AddComponent<SpriteRenderer>());
            // The index ^1 picks the renderer just added.
            root.endings[^1].sprite = root.greenSprite;
            root.colliders.Add(Box(ending, 3, 3));
            // The two extra boxes sit at one and two thirds of the way to the end. An end at (0,
            // -15) gets boxes at (0, -5) and (0, -10), after its 3 by 3 ending box in the
            // colliders list.
            for (int i = 1; i < 3; i++) root.colliders.Add(Box(Make("collider", go.transform, end.x * i / 3, end.y * i / 3), 2, 2));
            // An EXTR end stops here, so an extractor gets no filament or socket.
            if (type == RootScript.RootType.EXTR) continue;
            GameObject filament = Make("filament", go.transform, 0, 0);
            RootFilamentScript rootFilament = filament.AddComponent<RootFilamentScript>();
            rootFilament.thisRoot = filament.AddComponent<SpriteShapeController>();
            // All filaments of one root share the same two SpriteShape instances made above.
            rootFilament.thisRoot.spriteShape = rootFilament.green = green;
            rootFilament.brown = brown;
            GameObject socketObject = Make("socket", go.transform, end.x, end.y);
            Box(socketObject, 3, 3);
            SocketScript socket = socketObject.AddComponent<SocketScript>();
            socket.rootFilament = rootFilament;
            socket.pivot = Make("pivot", socketObject.transform, 0, 0).transform;
            // The halo is parented to the root, not the socket, but is placed at the same end
            // point.
            socket.halo = Halo(go.transform, end, "halo");
            socket.halo.gameObject.SetActive(false);
            root.sockets.Add(socket);
        }
        return root;
    }
}
