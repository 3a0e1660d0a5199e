using System;
using System.IO;
using Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene on save data in a fresh folder, and builds boards in it.</summary>
public static class TestScene
{
    static TestScene()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
    }

    public static void Start(bool fresh = true)
    {
        if (fresh) PlayerPrefs.DeleteAll();
        Scene.Run();
    }

    /// <summary>Plays a level as a caller does: sets it on the game mode and builds the board.</summary>
    public static Chessboard Play(LevelData level)
    {
        GameModeBase.Ins.Level = level;
        Chessboard.Ins.Init(level);
        Scene.RunFrames();
        return Chessboard.Ins;
    }

    public static Chessboard Play(string map)
    {
        var level = new LevelData();
        level.InitData(map);
        return Play(level);
    }
}
