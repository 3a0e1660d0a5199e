using System.Linq;
using Aya.UI;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests
{
    // (1,0) and (2,0) share wall 1, (0,1) is no cell, (1,1) is a bridge.
    private const string WallBridgeMap = "3,3,4,3,1,0...1,0...1,-1,0..1.,2,1,0,2";
    // The middle row wraps around: (0,1) and (2,1).
    private const string CrossMap = "3,3,4,3,1,0,2,0.1..,0,0.1..,1,0,2";
    private const string HexMap = "3,3,6,0,1,0,2,0,0,0,1,-1,2";

    public BoardTests()
    {
        TestScene.Start();
    }

    private static void Draw(Chessboard board, int color, params (int X, int Y)[] cells)
    {
        foreach (var (x, y) in cells) board.AddPath(color, board.Items[x, y]);
    }

    private static Image Image(Component component) => component.GetComponent<Image>();

    [Fact]
    public void SquareBoardHasCellsWallsAndBridges()
    {
        var board = TestScene.Play(WallBridgeMap);

        Assert.Equal(9, board.GridTrans.childCount);
        Assert.False(Image(board.Grids[0, 1]).enabled);
        Assert.Equal(8, board.ItemList.Count);
        Assert.Equal(CellType.None, board.Items[0, 1].Type);
        Assert.Equal((CellType.Node, 2), (board.Items[2, 1].Type, board.Items[2, 1].ColorIndex));
        Assert.Equal(CellType.Path, board.Items[1, 2].Type);
        Assert.Equal(new[] { 1, 2 }, board.Paths.Keys.OrderBy(k => k));
        Assert.All(board.Paths.Values, Assert.Empty);
        Assert.Equal(board.ItemSize, board.Items[1, 0].transform.position.x - board.Items[0, 0].transform.position.x, 3);

        Assert.Equal(1, board.WallTrans.childCount);
        var wall = board.WallTrans.GetChild(0);
        Assert.Equal((board.Items[1, 0].transform.position + board.Items[2, 0].transform.position) / 2, wall.position);
        Assert.Equal(90, wall.localEulerAngles.z);

        Assert.Equal(2, board.Items[1, 1].PassLimit);
        Assert.Equal(1, board.BridgeTrans.childCount);
        Assert.Equal(board.Items[1, 1].transform.position, board.Items[1, 1].BridgeItem.transform.position);
    }

    [Fact]
    public void WrapAroundCellsGetMirrorsBeyondTheOppositeEdge()
    {
        var board = TestScene.Play(CrossMap);
        var left = board.Items[0, 1];
        var right = board.Items[2, 1];

        Assert.Same(right, left.CrossItem);
        Assert.Same(left, right.CrossItem);
        Assert.Equal(2, board.MaskTrans.childCount);
        Assert.Equal(11, board.GridTrans.childCount);
        Assert.True(left.MirrorItem.IsMirror);
        Assert.Equal(right.transform.position + new Vector3(board.ItemSize, 0, 0), left.MirrorItem.transform.position);
        Assert.Equal(left.transform.position - new Vector3(board.ItemSize, 0, 0), right.MirrorItem.transform.position);
    }

    [Fact]
    public void HexagonBoardHasShorterOddColumnsPlacedOnTheirGrids()
    {
        var board = TestScene.Play(HexMap);

        Assert.Null(board.Items[1, 2]);
        Assert.Null(board.Grids[1, 2]);
        Assert.Equal(8, board.GridTrans.childCount);
        Assert.Equal(8, board.ItemList.Count);
        Assert.All(board.ItemList.Cast<CellItem>(), item => Assert.Equal(board.Grids[item.X, item.Y].transform.position, item.transform.position));
        Assert.True(board.Items[1, 0].transform.position.y < board.Items[0, 0].transform.position.y);
        Assert.True(board.Items[1, 0].transform.position.y > board.Items[0, 1].transform.position.y);
    }

    [Fact]
    public void PathsAreDrawnRevertedAndCleared()
    {
        var board = TestScene.Play(WallBridgeMap);
        Draw(board, 1, (0, 0), (1, 0), (1, 1), (1, 2), (0, 2));

        Assert.Equal((1, CellStatus.Pass), (board.Items[1, 2].ColorIndex, board.Items[1, 2].Status));
        Assert.Equal(4, board.LineTrans.childCount);
        var line = board.LineTrans.GetChild(1);
        Assert.Equal((board.Items[1, 0].transform.position + board.Items[1, 1].transform.position) / 2, line.position);
        Assert.Equal(90, line.localEulerAngles.z);

        board.SetPathPassVisable(1, true);
        Assert.All(board.Paths[1], item => Assert.True(item.PassVisable));

        board.RevertPath(1, board.Items[1, 0]);
        Assert.Equal(new[] { board.Items[0, 0], board.Items[1, 0] }, board.Paths[1]);
        Assert.Equal((-1, CellStatus.Normal, false), (board.Items[1, 2].ColorIndex, board.Items[1, 2].Status, board.Items[1, 2].PassVisable));
        Assert.Equal(1, board.Items[0, 2].ColorIndex);
        Assert.Equal(1, board.LineTrans.childCount);

        board.ClearPath();
        Assert.All(board.Paths.Values, Assert.Empty);
        Assert.Equal(CellStatus.Normal, board.Items[1, 0].Status);
        Assert.Equal(0, board.LineTrans.childCount);
    }

    [Fact]
    public void AFullBoardPassesTheLevelAndAnIncompleteOneDoesNot()
    {
        var level = GameData.Ins.Chapters[0].LevelList[0];
        var board = TestScene.Play(level);
        Draw(board, 1, (0, 0), (0, 1), (0, 2));
        Draw(board, 2, (1, 2), (1, 1), (1, 0), (2, 0), (2, 1));

        GameModeBase.Ins.GameCheck();
        Assert.False(level.Pass);
        Assert.True(level.NextLevel().Lock);

        Draw(board, 2, (2, 2));
        GameModeBase.Ins.GameCheck();
        Assert.True(level.Pass);
        Assert.False(level.NextLevel().Lock);
        Assert.Equal("UIClear", UIController.Ins.Dialog.Shown[^1]);
    }

    [Fact]
    public void NodesShowAndHideAfterTheirDelays()
    {
        var level = new LevelData();
        level.InitData(WallBridgeMap);
        GameModeBase.Ins.Level = level;
        var board = Chessboard.Ins;
        board.Init(level);
        var node = board.Items[2, 2];

        Assert.False(Image(node).enabled);
        EngineLoop.Step();
        Assert.True(Image(board.Items[0, 0]).enabled);
        Assert.False(Image(node).enabled);
        Scene.RunFrames();
        Assert.True(Image(node).enabled);

        board.PlayHideAnima();
        Scene.RunFrames();
        Assert.All(board.ItemList.Cast<CellItem>(), item => Assert.Equal(item.Type != CellType.Node, Image(item).enabled));
        Assert.False(Image(board.Items[1, 1].BridgeItem).enabled);
    }

    [Fact]
    public void NeighborsStopAtWallsMissingAndBlockCells()
    {
        var board = TestScene.Play("3,2,4,3,0...1,0...1,100,-1,0,0");

        Assert.True(LinkCore.CheckWall(board.Items[0, 0], board.Items[1, 0]));
        Assert.False(LinkCore.CheckWall(board.Items[1, 0], board.Items[1, 1]));
        Assert.Equal(new[] { board.Items[1, 1] }, board.Items[1, 0].GetNeighbors(null));
        Assert.Empty(board.Items[0, 0].GetNeighbors(null));
    }

    [Fact]
    public void BridgesGoStraightOnAndWrapAroundCellsReachAcross()
    {
        var board = TestScene.Play(WallBridgeMap);
        var bridge = board.Items[1, 1];
        Assert.Equal(new[] { board.Items[1, 2] }, bridge.GetNeighbors(board.Items[1, 0]));
        Assert.Equal(new[] { board.Items[2, 1] }, bridge.GetNeighbors(board.Items[0, 1]));
        Assert.Equal(3, bridge.GetNeighbors(null).Count);

        board = TestScene.Play(CrossMap);
        Assert.Contains(board.Items[2, 1], board.Items[0, 1].GetNeighbors(null));
        Assert.True(LinkCore.IsNeighbor(board.Items[0, 1], board.Items[2, 1]));
    }

    [Fact]
    public void HexagonNeighborsFollowTheColumnShift()
    {
        var board = TestScene.Play("4,3,6,3,0,0,0,0,0,0..1.,0,0,0,0,0,0");
        string Cells(CellItem item, CellItem last = null) =>
            string.Join(" ", item.GetNeighbors(last).Cast<CellItem>().Select(c => c.X + "," + c.Y).OrderBy(s => s));

        Assert.Equal("0,1 0,2 1,0 2,1 2,2", Cells(board.Items[1, 1]));
        Assert.Equal("1,0 1,1 2,0 2,2 3,0 3,1", Cells(board.Items[2, 1]));
        Assert.Equal("0,1 1,1", Cells(board.Items[0, 2]));
        Assert.Equal("2,1", Cells(board.Items[1, 1], board.Items[0, 2]));
    }
}
