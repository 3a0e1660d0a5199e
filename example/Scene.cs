// The engine's part of a start, done by hand: builds the scene that Unity would load (GameData with the
// shipped chapters, LanguageData, Client, the board with its children and prefabs, Lineboard and
// GameModeBase), wakes it, and runs frames.
using System.Collections.Generic;
using Game;
using GameClient;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The current scene root; Build destroys it first, so calling Build again leaves a single
    /// scene.
    /// </summary>
    private static GameObject _root;

    public static void Run()
    {
        Build();
        RunFrames();
    }

    public static void RunFrames()
    {
        // Step reports whether any Start or coroutine is still queued, so the loop ends once every
        // coroutine has finished.
        while (EngineLoop.Step())
        {
        }
    }

    public static void Build()
    {
        if (_root != null) Object.Destroy(_root);
        _root = new GameObject("Scene");
        // The root stays inactive while it is filled, so no Awake runs until SetActive(true) at
        // the end. The scene then wakes depth first in child order: GameData, LanguageData,
        // Client, Chessboard, Lineboard, GameMode. The inactive Prefabs holder is skipped.
        _root.SetActive(false);

        var gameData = Add<GameData>(_root, "GameData");
        // SetColor turns index -1 into 0, so white means no colour and the other eight are path
        // colours.
        gameData.Colors = new List<Color>
        {
            Color.white, new Color(1, 0, 0), new Color(0, 0.6f, 0), new Color(0, 0, 1), new Color(1, 0.9f, 0),
            new Color(1, 0.5f, 0), new Color(0, 1, 1), new Color(1, 0, 1), new Color(0.6f, 0.3f, 0),
        };
        gameData.Chapters = new List<ChapterData>
        {
            Chapter(LevelModeType.Classic, ChapterUnlockType.Init),
            Chapter(LevelModeType.Hexagon, ChapterUnlockType.UnlockWithCoin),
        };
        // Each Value holds one string per LangugaeEnum entry, in its order: English, then Chinese.
        Add<LanguageData>(_root, "LanguageData").LanText = new List<LanguageText>
        {
            new LanguageText { Key = "Clear", Value = new List<string> { "Clear!", "过关！" } },
        };
        Add<Client>(_root, "Client");

        var prefabs = new GameObject("Prefabs");
        // Templates sit under this inactive holder, so they never wake or show; copies made from
        // them by Instantiate wake under their new parent.
        prefabs.SetActive(false);
        prefabs.transform.SetParent(_root.transform);
        var board = Add<Chessboard>(_root, "Chessboard");
        ((RectTransform)board.transform).sizeDelta = new Vector2(680, 680);
        // Passing true adds a GridLayoutGroup, which the frame loop lays out each frame; only Grid
        // and Item get one.
        board.GridTrans = Child(board, "Grid", true);
        board.WallTrans = Child(board, "Wall", false);
        board.BridgeTrans = Child(board, "Bridge", false);
        board.ItemTrans = Child(board, "Item", true);
        board.LineTrans = Child(board, "Line", false);
        board.FaceTrans = Child(board, "Face", false);
        board.MaskTrans = Child(board, "Mask", false);
        board.GridPrefabName = "Grid";
        board.ItemPrefabName = "Item";
        board.WallPrefab = Prefab<Image>(prefabs, "Wall").gameObject;
        board.BridgePrefab = Prefab<BridgeItem>(prefabs, "Bridge");
        foreach (var edge in new[] { EdgeType.Square, EdgeType.Hexagon })
        {
            // (int)edge gives 4 and 6, so the keys are Grid4, Item4, Grid6 and Item6;
            // Resources.Load returns these registered objects before it looks for files.
            Resources.Register("Grid" + (int)edge, Prefab<GridItem>(prefabs, "Grid" + (int)edge).gameObject);
            Resources.Register("Item" + (int)edge, Prefab<CellItem>(prefabs, "Item" + (int)edge).gameObject);
        }
        Add<Lineboard>(_root, "Lineboard").LinePrefab = Prefab<Image>(prefabs, "Line").gameObject;
        Add<GameModeBase>(_root, "GameMode");

        _root.SetActive(true);
    }

    private static ChapterData Chapter(LevelModeType mode, ChapterUnlockType unlockType)
    {
        // Each chapter loads Maps/<mode>_A and Maps/<mode>_B, for example Maps/Hexagon_B; a
        // missing file leaves a null entry in Maps.
        var sections = new List<string> { "A", "B" };
        return new ChapterData
        {
            Mode = mode,
            Name = mode.ToString(),
            UnlockType = unlockType,
            SectionDesc = sections,
            Maps = sections.ConvertAll(section => Resources.Load<TextAsset>("Maps/" + mode + "_" + section)),
        };
    }

    private static T Add<T>(GameObject parent, string name) where T : Component
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent.transform);
        return gameObject.AddComponent<T>();
    }

    private static Transform Child(Chessboard board, string name, bool layout)
    {
        var child = new GameObject(name);
        child.transform.SetParent(board.transform);
        if (layout) child.AddComponent<GridLayoutGroup>();
        return child.transform;
    }

    /// <summary>A prefab object with an Image and T, under the inactive prefab holder.</summary>
    private static T Prefab<T>(GameObject prefabs, string name) where T : Component
    {
        var image = Add<Image>(prefabs, name);
        // When T is Image, GetComponent finds the Image just added, so the object never gets two.
        return image.GetComponent<T>() ?? image.gameObject.AddComponent<T>();
    }
}
