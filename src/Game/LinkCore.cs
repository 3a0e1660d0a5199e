/*
 * Sets the rules for linking cells on the board: when two cells count as neighbours on square and
 * hexagon grids, when a path joins two nodes of one colour, and when a board is solved. Paths are
 * lists of CellItem starting from a node. CheckComplete compares their total length with
 * LevelData.CompleteLength, counting a bridge cell once for each path that crosses it. List
 * helpers collect the active cells and one start node per colour, which the solver in
 * LinkCore.search.cs uses, or the cells no path covers yet. GetNeighbors reads the board from the
 * Chessboard singleton, while the other methods take cells or arrays as arguments.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    public static partial class LinkCore
    {
        #region 相邻的CellItem有重叠的曲线索引

        public static bool CheckWall(CellItem item1, CellItem item2)
        {
            // True only for neighbours that both have walls and share at least one wall value.
            if (!IsNeighbor(item1, item2)) return false;

            if (!item1.IsWall || !item2.IsWall) return false;

            List<int> walllist1 = item1.WallValue;
            List<int> walllist2 = item2.WallValue;

            for (int i = 0; i < walllist1.Count; i++)
            {
                for (int j = 0; j < walllist2.Count; j++)
                {
                    int wall1 = walllist1[i];
                    int wall2 = walllist2[j];

                    if (wall1 == wall2) return true;
                }
            }
            return false;
        }

        #endregion

        #region 两个路径是否一致

        public static bool CheckPathSame(List<CellItem> path1, List<CellItem> path2)
        {
            // Paths of different length differ; two empty paths count as the same.
            if (path1.Count != path2.Count) return false;
            if (path1.Count > 0 && path2.Count > 0)
            {
                // The first cell decides the direction: a match with path2's first cell compares
                // in order, a match with its last compares path2 reversed, so A-B-C equals C-B-A.
                if (path1.First() == path2.First())
                {
                    for (int i = 0; i < path1.Count; i++)
                    {
                        if (path1[i] != path2[i]) return false;
                    }
                }
                else if (path1.First() == path2.Last())
                {
                    for (int i = 0; i < path1.Count; i++)
                    {
                        if (path1[i] != path2[path1.Count - i - 1]) return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsNeighbor(CellItem item1, CellItem item2)
        {
            // Besides grid adjacency, two cells are neighbours when one's CrossItem is the other's
            // MirrorItem, or when their CrossItems point at each other.
            if ((item1.CrossItem == item2.MirrorItem && item1.CrossItem != null) ||
                (item1.MirrorItem == item2.CrossItem && item2.CrossItem != null)) return true;
            if (item1.CrossItem == item2 && item2.CrossItem == item1) return true;
            
            // The grid kind is taken from item1 alone; square cells touch only when they differ by
            // 1 in exactly one coordinate.
            if (item1.Edge == EdgeType.Square)
            {
                return item1.X == item2.X && Mathf.Abs(item1.Y - item2.Y) == 1 ||
                    item1.Y == item2.Y && Mathf.Abs(item1.X - item2.X) == 1;
            }
            else if (item1.Edge == EdgeType.Hexagon)
            {
                var dx = Mathf.Abs(item1.X - item2.X);
                var dy = Mathf.Abs(item1.Y - item2.Y);
                if (dx == 0) return dy == 1;
                // Neighbouring columns always share a row; beyond that an even column reaches one
                // row up and an odd column one row down. (2,3) touches (1,2) and (3,2), and (1,3)
                // touches (0,4) and (2,4); each pair also tests true from the other side.
                if (dx == 1)
                {
                    if (item1.Y == item2.Y) return true;
                    
                    if (item1.X % 2 == 0)
                    {
                        if (item2.Y > item1.Y) return false;
                        if (item1.Y - item2.Y == 1) return true;
                        return false;
                    }
                    else
                    {
                        if (item1.Y > item2.Y) return false;
                        if (item2.Y - item1.Y == 1) return true;
                        return false;
                    }
                }
            }

            return false;
        }

        #endregion

        #region 检查路径是否完整

        //检查路径是否完整
        public static bool CheckPathLinked(List<CellItem> path)
        {
            // Needs at least two cells, so a lone start node is never linked.
            return path != null && path.Count >= 2 &&
            path.First().Type == CellType.Node && path.Last().Type == CellType.Node
            && path.First().ColorIndex == path.Last().ColorIndex;
        }

        //检查地图是否完成
        public static bool CheckComplete(Chessboard chessboard, out int completePathCount)
        {
            int length = 0;
            LevelData level = chessboard.Level;
            completePathCount = 0;

            var nowItems = new List<CellItem>();
            foreach(List<CellItem> path in chessboard.Paths.Values)
            {
                if (!CheckPathLinked(path)) continue;
                for(var i=0; i<path.Count; i++)
                {
                    var p = path[i];
                    // A cell already taken is not added again unless it is a bridge, so nowItems
                    // falls short of length exactly when a non-bridge cell appears more than once
                    // across the linked paths.
                    if(!nowItems.Contains(p) || p.IsBridge)
                    {
                        nowItems.Add(p);
                    }
                }
                completePathCount++;
                length += path.Count;
            }
            // Example: a bridge crossed by two paths adds 2 to length and 2 to nowItems, matching
            // the two slots GetMap counts for it. Unlinked paths are skipped, so the board is
            // complete only when the linked paths alone fill every slot.
            return length == level.CompleteLength && nowItems.Count == length;
        }

        #endregion 

        //获取未经过的点
        public static List<CellItem> GetNonPassedItems(CellItem[,] items, Dictionary<int, List<CellItem>> paths)
        {
            // Collects every non-null board cell, then drops each one that some path contains.
            var result = new List<CellItem>();
            for (int x = 0; x < items.GetLength(0); x++)
            {
                for (int y = 0; y < items.GetLength(1); y++)
                {
                    var item = items[x, y];
                    if (item == null) continue;
                    result.Add(item);
                }
            }
            foreach (var v in paths.Values)
            {
                for (var j = 0; j < v.Count; j++)
                {
                    var t = v[j];
                    if (result.Contains(t)) result.Remove(t);
                }
            }
            return result;
        }

        public static List<CellItem> GetNeighbors(CellItem current)
        {
            var result = new List<CellItem>();
            var items = MonoSingleton<Chessboard>.Ins.Items;

            if (current.Edge == EdgeType.Square)
            {
                // Keeps only the four orthogonal offsets that fall inside the array.
                for (int i = -1; i <= 1; i++)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        var x = current.X + i;
                        var y = current.Y + j;
                        if (i == 0 && j == 0) continue;
                        if (x >= items.GetLength(0) || x < 0) continue;
                        if (y >= items.GetLength(1) || y < 0) continue;

                        if (Mathf.Abs(i) + Mathf.Abs(j) == 1)
                        {
                            var item = items[x, y];
                            result.Add(item);
                        }
                    }
                }
            }
            else if (current.Edge == EdgeType.Hexagon)
            {
                for (int i = -1; i <= 1; i++)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        var x = current.X + i;
                        var y = current.Y + j;
                        if (i == 0 && j == 0) continue;
                        if (x >= items.GetLength(0) || x < 0) continue;
                        // The neighbour column's own height is used, since odd columns are one
                        // cell shorter.
                        if (y >= items.GetLength(1) - (x % 2) || y < 0) continue;

                        // Matches IsNeighbor: from an even column the side cells one row down are
                        // dropped, from an odd column those one row up, leaving at most six. For
                        // (2,3) the side cells kept are in rows 2 and 3.
                        if (current.X % 2 == 0)
                        {
                            if (x < current.X && y > current.Y ||
                            x > current.X && y > current.Y) continue;
                        }
                        else
                        {
                            if (x < current.X && y < current.Y ||
                            x > current.X && y < current.Y) continue;
                        }

                        var item = items[x, y];
                        if (item != null) result.Add(item);
                    }
                }
            }

            return result;
        }

        public static List<CellItem> GetUnpassedItems(CellItem[,] items)
        {
            var result = new List<CellItem>();
            for (int x = 0; x < items.GetLength(0); x++)
            {
                for (int y = 0; y < items.GetLength(1); y++)
                {
                    var item = items[x, y];
                    // The missing last cell of each odd column of a hex board is null.
                    if (item != null && item.Status != CellStatus.Pass)
                    {
                        result.Add(item);
                    }
                }
            }
            return result;
        }

        //获取连接的项
        public static List<CellItem> GetActiveItemList(CellItem[,] items)
        {
            var result = new List<CellItem>();
            // The edge kind comes from items[0,0], so that cell must exist; on hexagon boards odd
            // columns stop one row early to skip their missing cell.
            var edge = items[0, 0].Edge;
            for (int x = 0; x < items.GetLength(0); x++)
            {
                for (int y = 0; y < items.GetLength(1) - (edge == EdgeType.Hexagon ? x % 2 : 0); y++)
                {
                    var item = items[x, y];
                    // Only cells of type None are left out; every other type, blocks included, is
                    // returned.
                    if (item.Type == CellType.None) continue;
                    result.Add(item);
                }
            }
            return result;
        }

        public static List<CellItem> GetStartList(List<CellItem> items)
        {
            var result = new List<CellItem>();
            var colors = new List<int>();
            // Keeps the first node met for each colour, in the order of items.
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (item.Type == CellType.Node && !colors.Contains(item.ColorIndex))
                {
                    colors.Add(item.ColorIndex);
                    result.Add(item);
                }
            }
            return result;
        }

    }
}
