/*
 * A board cell that records its position, flags, colour and pass state, and acts as a node in the
 * shortest-path search through GetNeighbors. Most setters only store a value. SetColor also tints
 * the Image. SetAttach reads IsBridge, so it must run after that flag is set for a bridge to allow
 * two passes. Show and hide run through a coroutine that switches the Image after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using Aya.Maths;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    //棋盘上的一个格子
    public class CellItem : MonoBehaviour, IAStartItem
    {
        public int X;
        public int Y;
        public int[] AttachValue;
        public bool IsCross;
        public bool IsBridge;
        public bool IsWall;
        public bool IsMirror;
        public List<int> WallValue;
        //跨边相连的格子
        public CellItem CrossItem;
        //跨边的镜像格子
        public CellItem MirrorItem;
        public BridgeItem BridgeItem;
        //搜索时经过的次数
        public int PassCount;

        public CellType Type { get; private set; }
        public int ColorIndex { get; private set; } = -1;
        public CellStatus Status { get; private set; }
        public bool PassVisable { get; private set; }
        //桥可以经过两次
        public int PassLimit { get; private set; } = 1;
        public EdgeType Edge => Chessboard.Ins.Edge;

        public void SetType(CellType type)
        {
            Type = type;
        }

        //-1 为无颜色
        public void SetColor(int colorIndex)
        {
            ColorIndex = colorIndex;
            // Index -1 uses colour 0, which is white in the scene; an index past the end of
            // GameData.Colors throws.
            GetComponent<Image>().color = MonoSingleton<GameData>.Ins.Colors[Mathf.Max(colorIndex, 0)];
        }

        public void SetStatus(CellStatus status)
        {
            Status = status;
        }

        public void SetPassVisable(bool visable)
        {
            PassVisable = visable;
        }

        public void SetAttach()
        {
            PassLimit = IsBridge ? 2 : 1;
        }

        //镜像格子放到遮罩下
        public void SetMask()
        {
            transform.SetParent(Chessboard.Ins.MaskTrans);
        }

        public void PlayShowAnima(float delay)
        {
            StartCoroutine(SetVisable(delay, true));
        }

        public void PlayHideAnima(float delay)
        {
            StartCoroutine(SetVisable(delay, false));
        }

        private IEnumerator SetVisable(float delay, bool visable)
        {
            // The Image first takes the opposite state and switches after the delay, so a show
            // starts hidden and a hide starts visible.
            GetComponent<Image>().enabled = !visable;
            yield return new WaitForSeconds(delay);
            GetComponent<Image>().enabled = visable;
        }

        /// <summary>
        /// Cells one step on: the board's neighbours and the cross cell, leaving out missing, None and
        /// Block cells and cells behind a wall; on a bridge only the cell straight on from last.
        /// </summary>
        public List<IAStartItem> GetNeighbors(IAStartItem last)
        {
            var from = last as CellItem;
            var cells = LinkCore.GetNeighbors(this);
            if (CrossItem != null) cells.Add(CrossItem);
            var result = new List<IAStartItem>();
            for (var i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                if (cell == null || cell.Type == CellType.None || cell.Type == CellType.Block) continue;
                if (LinkCore.CheckWall(this, cell)) continue;
                // Straight-on test: stepping from (2,3) into a bridge at (3,3) is a step of
                // (+1,0), so only (4,3) passes and (3,4) is dropped; when last is null, as at the
                // search start, this test drops nothing.
                if (IsBridge && from != null && (cell.X - X != X - from.X || Row(cell) - Row(this) != Row(this) - Row(from))) continue;
                result.Add(cell);
            }
            return result;
        }

        //六边形按斜坐标比较方向，奇数列下移半格
        private static int Row(CellItem item)
        {
            // Example: X=3, Y=5 gives 5-(3-1)/2=4, and X=2, Y=5 gives 5-2/2=4, so a straight run
            // keeps equal steps in both X and row.
            return item.Edge == EdgeType.Hexagon ? item.Y - (item.X - item.X % 2) / 2 : item.Y;
        }
    }
}
