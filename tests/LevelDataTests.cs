using System;
using System.Linq;
using Game;
using Xunit;

public class LevelDataTests
{
    private const string AttachMap = "\"3,2,4,3,1,0.1..,0..1.,0...2|3,2,1\r\n\"";

    public LevelDataTests()
    {
        TestScene.Start();
    }

    private static ChapterData Classic => GameData.Ins.Chapters[0];
    private static ChapterData Hexagon => GameData.Ins.Chapters[1];

    [Fact]
    public void ChaptersLoadTheirSectionsAndLevels()
    {
        Assert.Equal(new[] { 2, 2 }, Classic.SectionList.Select(s => s.Count));
        Assert.Equal(new[] { 0, 1, 2, 3 }, Classic.LevelList.Select(l => l.ChapterIndex));
        var level = Classic.LevelList[2];
        Assert.Equal(("B", 0, "Classic_B_000"), (level.Desc, level.SectionIndex, level.Key));
        Assert.Same(Classic.SectionDic["B"], Classic.SectionList[1]);
        Assert.Equal((EdgeType.Hexagon, 3), (Hexagon.LevelList[1].Edge, Hexagon.LevelList[1].Colors.Count));
    }

    [Fact]
    public void MapsWithAttachmentsAndHexagonsRead()
    {
        var level = new LevelData();
        level.InitData(AttachMap);

        Assert.Equal((3, 2, EdgeType.Square), (level.Width, level.Height, level.Edge));
        Assert.Equal(new[] { 1, 2 }, level.Colors);
        Assert.Equal(7, level.CompleteLength);
        Assert.Equal((true, true, true), (level.IsCross, level.IsBridge, level.IsWall));
        Assert.Equal("2|3", level.AttachValue[0, 1, 2]);

        level = new LevelData();
        level.InitData("3,3,6,0,1,-1,100,0,0,0,1,5,0");
        Assert.Equal((false, false, false), (level.IsCross, level.IsBridge, level.IsWall));
        Assert.Equal(6, level.CompleteLength);
        Assert.Equal(new[] { 1 }, level.Colors);
    }

    [Fact]
    public void MapValueReadsBackToTheSameLevel()
    {
        var level = new LevelData();
        level.InitData(AttachMap);
        var copy = new LevelData();
        copy.InitData(level.GetMapValue());

        Assert.Equal(level.Cells, copy.Cells);
        Assert.Equal(level.AttachValue.Cast<string>().Select(a => a ?? ""), copy.AttachValue.Cast<string>().Select(a => a ?? ""));
        Assert.Equal((level.CompleteLength, level.IsCross, level.IsBridge, level.IsWall), (copy.CompleteLength, copy.IsCross, copy.IsBridge, copy.IsWall));
    }

    [Fact]
    public void LevelsAndChaptersStepOnAndBack()
    {
        var levels = Classic.LevelList.Concat(Hexagon.LevelList).ToList();
        for (var i = 0; i < levels.Count - 1; i++)
        {
            Assert.Same(levels[i + 1], levels[i].NextLevel());
            Assert.Same(levels[i], levels[i + 1].PreviewLevel());
        }
        Assert.Null(levels[^1].NextLevel());
        Assert.Null(levels[0].PreviewLevel());

        Assert.Same(Hexagon, Classic.NextChapterl());
        Assert.Null(Hexagon.NextChapterl());
        Assert.Same(Classic, Hexagon.PreviewChapter());
        Assert.Null(Classic.PreviewChapter());
    }

    [Fact]
    public void ProgressIsSavedPerLevelAndChapter()
    {
        var level = Classic.LevelList[1];
        Assert.True(level.Lock);
        level.UnLock();
        Assert.False(level.Lock);

        level.PassLevel();
        Assert.True(level.Pass);
        Assert.False(Classic.LevelList[2].Lock);
        Classic.LevelList[2].InitSaveData();
        level.PassLevel();
        Assert.True(Classic.LevelList[2].Lock);
        Assert.Equal(1, Classic.PassLevelCount);

        level.BestMoveCount = 9;
        level.BestMoveCount = 12;
        Assert.Equal(9, level.BestMoveCount);
        level.BestMoveCount = 1;
        Assert.Equal(level.Colors.Count, level.BestMoveCount);
        level.BestPlay = true;
        Assert.True(level.BestPlay);

        Assert.True(Hexagon.Lock);
        Assert.True(Hexagon.LevelList[0].Lock);
        Hexagon.UnLock();
        Assert.False(Hexagon.Lock);
        Assert.False(Hexagon.LevelList[0].Lock);

        Classic.InitSaveData();
        Assert.Equal(0, Classic.PassLevelCount);
        Assert.True(Classic.LevelList[0].Lock);
        Assert.Equal(int.MaxValue, level.BestMoveCount);
    }

    [Fact]
    public void PageIndexShowsTheSectionToPlay()
    {
        Classic.LevelList[2].UnLock();
        Assert.Equal(1, Classic.ShowPageIndex);

        foreach (var level in Classic.LevelList) level.PassLevel();
        Assert.Equal(0, Classic.ShowPageIndex);
    }

    [Fact]
    public void StoredSolutionsForLevelsThatHaveThem()
    {
        Assert.Equal(new[] { "0,0|0,1|0,2", "1,2|1,1|1,0|2,0|2,1|2,2" }, Classic.LevelList[0].Result);
        Assert.Null(Classic.LevelList[3].Result);
        Assert.Null(Hexagon.LevelList[0].Result);
    }

    [Fact]
    public void TextInTheCurrentOrAGivenLanguage()
    {
        Assert.Equal("Clear!", LanguageData.Get("Clear"));
        Assert.Equal("过关！", LanguageData.Get("Clear", LangugaeEnum.Chinese));
        LanguageData.Ins.Language = LangugaeEnum.Chinese;
        Assert.Equal("过关！", LanguageData.Get("Clear"));
        Assert.Equal("?", LanguageData.Get("Missing", "?"));
        Assert.Equal("", LanguageData.Get("Missing", LangugaeEnum.English));
    }
}
