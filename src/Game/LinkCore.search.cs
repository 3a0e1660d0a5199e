/*
 * Solves a board by depth-first search with backtracking. SearchResult seeds one path per colour,
 * either a given prefix or a lone start node, and SearchPathList extends the paths one at a time
 * until each links its two nodes and all slots are used. Progress is shared through the static
 * SearchSuccess flag and SearchCount, and through each cell's PassCount, which the search raises
 * and lowers as it tries and undoes steps. CreateMap builds a new level from a seeded snake-shaped
 * walk over the grid, and SearchLinkPath wraps an A* search over the board's item list.
 */
using Aya.Maths;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public static partial class LinkCore
    {
        private static bool SearchSuccess = false;

        public static List<CellItem> SearchLinkPath(CellItem item1, CellItem item2)
        {
            // Nodes of the returned path are cast back to CellItem; the result is null when A*
            // gives no path.
            var path = AStar.Search(MonoSingleton<Chessboard>.Ins.ItemList, item1, item2);
            if (path != null)
            {
                var temp = new List<CellItem>();
                for (var i = 0; i < path.Count; i++)
                {
                    var item = path[i] as CellItem;
                    temp.Add(item);
                }
                return temp;
            }
            return null;
        }

        /// <summary>
        /// Number of SearchPathList calls in the latest SearchResult run; searching stops once it
        /// passes 50000.
        /// </summary>
        public static int SearchCount { get; private set; }

        public static Dictionary<int, List<CellItem>> SearchResult(CellItem[,] items)
        {
            return SearchResult(items, null);
        }

        public static Dictionary<int, List<CellItem>> SearchResult(CellItem[,] items, Dictionary<int, List<CellItem>> tempResult)
        {
            var activeItemList = GetActiveItemList(items);
            var closeList = new List<CellItem>();
            var activeStartList = GetStartList(activeItemList);
            var pathList = new List<List<CellItem>>();
            // Total slots to fill: node and path cells, with bridges counted twice; closeList
            // reaching this count is the success test.
            var needCompleteCount = 0;
            SearchSuccess = false;
            SearchCount = 0;

            for (int i = 0; i < activeItemList.Count; i++)
            {
                var item = activeItemList[i];
                // Reset on every active cell so counts left by a previous search do not carry
                // over.
                item.PassCount = 0;
                if (item.Type == CellType.Node || item.Type == CellType.Path)
                {
                    needCompleteCount++;
                    //桥占两个点位
                    if(item.IsBridge) needCompleteCount++;
                }
            }


            if (tempResult != null)
            {
                // Prefix paths enter pathList before the fresh starts, so they are extended first.
                foreach (var v in tempResult)
                {
                    if (v.Value.Count > 0)
                    {
                        var path = new List<CellItem>();
                        var startItem = v.Value[0];
                        // A colour that already has a prefix must not also get a fresh start path,
                        // whichever of its nodes the prefix begins at.
                        activeStartList.RemoveAll(item => item.ColorIndex == startItem.ColorIndex);
                        for (var i = 0; i < v.Value.Count; i++)
                        {
                            var item = v.Value[i];
                            item.PassCount++;
                            path.Add(item);
                            closeList.Add(item);
                        }
                        pathList.Add(path);
                    }
                }
            }
            for (var i = 0; i < activeStartList.Count; i++)
            {
                var path = new List<CellItem>();
                var startItem = activeStartList[i];
                startItem.PassCount++;
                path.Add(startItem);
                pathList.Add(path);
                closeList.Add(startItem);
            }

            // On success pathList holds the finished paths, keyed by the colour of each first
            // cell; on failure or after the call budget is spent the result is null.
            SearchPathList(pathList, 0, closeList, needCompleteCount);

            if (SearchSuccess)
            {
                var result = new Dictionary<int, List<CellItem>>();
                for (var i = 0; i < pathList.Count; i++)
                {
                    var l = pathList[i];
                    result.Add(l[0].ColorIndex, l);
                }
                return result;
            }
            return null;
        }

        private static void SearchPathList(List<List<CellItem>> pathList, int pathIndex, List<CellItem> closeList, int completeCount)
        {
            // Once a solution is found every open call returns at once, leaving the paths as they
            // are.
            if (SearchSuccess) return;

            if (SearchCount > 50000) return;
            SearchCount++;
            var path = pathList[pathIndex];


            if (CheckPathLinked(path))
            {
                // A linked path that is not the last moves the search on to the next path; a
                // linked last path without full coverage returns, so the caller undoes its last
                // step and tries another.
                if (pathIndex == pathList.Count - 1 && closeList.Count == completeCount)
                {
                    SearchSuccess = true;
                    return;
                }
                else if (pathIndex < pathList.Count - 1 && pathIndex >= 0)
                {
                    pathIndex++;
                    SearchPathList(pathList, pathIndex, closeList, completeCount);
                }
            }
            else
            {
                var startItem = path.First();
                var current = path.Last();//末尾点
                var lastItem = path.Count >= 2 ? path[path.Count - 2] : null;
                // GetNeighbors is given the path's previous cell, or null for a lone start.
                var neighbors = current.GetNeighbors(lastItem);

                for (var i = 0; i < neighbors.Count; i++)
                {
                    if (SearchSuccess) return;

                    var item = neighbors[i] as CellItem;
                    if (item == null) continue;

                    //同色startitem
                    if (item.Type == CellType.Node && item.ColorIndex != startItem.ColorIndex) continue;
                    if (item.Type == CellType.Block) continue;
                    //不能重复添加
                    if (path.Contains(item)) continue;

                    // A cell already used may be entered again only while its PassCount is below
                    // its PassLimit.
                    if (closeList.Contains(item) && item.PassCount >= item.PassLimit)
                        continue;

                    path.Add(item);
                    item.PassCount++;
                    closeList.Add(item);

                    SearchPathList(pathList, pathIndex, closeList, completeCount);
                    if (SearchSuccess) return;

                    // Undoes the step so PassCount, path and closeList match the state before it;
                    // Remove drops one occurrence, so a cell entered twice keeps its other entry.
                    item.PassCount--;
                    path.Remove(item);
                    closeList.Remove(item);
                }
            }
        }

        #region 生成地图

        /// <summary>
        /// Walks every cell column by column, down one column and up the next, then cuts that walk
        /// into colors paths of at least three cells; the ends of each path are its two nodes. The
        /// level number seeds the cuts.
        /// </summary>
        public static LevelData CreateMap(int colors, int width, int height, EdgeType edge, int level)
        {
            // For a 3 by 3 square board the walk visits indices 0, 3, 6, then 7, 4, 1, then 2, 5,
            // 8. Each step is a neighbour under IsNeighbor, the turn between columns included, on
            // hexagon boards as well.
            var walk = new List<int>();
            for (var x = 0; x < width; x++)
            {
                var count = height - (edge == EdgeType.Hexagon ? x % 2 : 0);
                for (var i = 0; i < count; i++)
                {
                    var y = x % 2 == 0 ? i : count - 1 - i;
                    walk.Add(y * width + x);
                }
            }

            var cells = new int[width * height];
            // The same level number always gives the same map.
            var random = new System.Random(level);
            var start = 0;
            for (var color = 1; color <= colors; color++)
            {
                // 给后面的颜色各留三格
                var rest = walk.Count - start - 3 * (colors - color);
                // Example with 9 cells and 3 colours: each colour's rest is 3, so every path has
                // length 3; a single colour takes the whole walk.
                var length = color == colors ? rest : random.Next(3, rest + 1);
                cells[walk[start]] = color;
                // Only the two ends get the colour; the cells between stay 0, which GetMap counts
                // as slots to fill.
                cells[walk[start + length - 1]] = color;
                start += length;
            }

            var data = new LevelData();
            // Attachment count 0 and one value per cell in row order, the format GetMap reads.
            data.InitData(width + "," + height + "," + (int)edge + ",0," + string.Join(",", cells));
            return data;
        }

        #endregion

        public static float GetAngle(Vector2 p1, Vector2 p2)
        {
            // Vector3.Angle gives 0 to 180 degrees from +x; targets below p1 become 180–360 on the
            // left and negative on the right, so (1,-1) gives -45 and (-1,-1) gives 225.
            var v = p2 - p1;
            var angle = Vector3.Angle(v.normalized, Vector3.right);
            if (p2.x < p1.x && p2.y < p1.y)
            {
                angle = 360 - angle;
            }
            if (p2.x > p1.x && p2.y < p1.y)
            {
                angle = -angle;
            }
            return angle;
        }
    }
}
