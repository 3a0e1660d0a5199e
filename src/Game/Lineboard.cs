/*
 * Redraws the connecting lines of every path. It first removes the old line objects. Then, for
 * each pair of consecutive cells in each path, it instantiates a line coloured by the path's key,
 * stretches it between the two cells and turns it to point from one to the other.
 */
using Aya.Extension;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    //画出每条路径的连线
    public class Lineboard : MonoSingleton<Lineboard>
    {
        public GameObject LinePrefab;

        public void RefreshLine()
        {
            var chessboard = Chessboard.Ins;
            chessboard.LineTrans.ClearChild();
            foreach (var pair in chessboard.Paths)
            {
                var path = pair.Value;
                // Starting at 1 gives n-1 segments for a path of n cells, so a one-cell path draws
                // nothing.
                for (var i = 1; i < path.Count; i++)
                {
                    var item = path[i - 1];
                    // 跨边的一步连到镜像格子
                    var itemN = path[i] == item.CrossItem && path[i].MirrorItem != null ? path[i].MirrorItem : path[i];
                    var line = GameObject.Instantiate(LinePrefab, chessboard.LineTrans);
                    line.name = "line_" + pair.Key + "_" + i;
                    // The path key indexes GameData.Colors, so it must be below that list's count.
                    line.GetComponent<Image>().color = MonoSingleton<GameData>.Ins.Colors[pair.Key];

                    var lineRect = line.GetOrAddComponent<RectTransform>();
                    lineRect.SetWidth(Vector3.Distance(item.transform.position, itemN.transform.position));
                    lineRect.SetHeight(chessboard.ItemSize * 0.2f);
                    // Reset runs before position and angle are set, because it zeroes both; in the
                    // other order it would undo them.
                    lineRect.ResetLocal();
                    lineRect.position = (item.transform.position + itemN.transform.position) / 2;
                    lineRect.SetEulerAnglesZ(LinkCore.GetAngle(item.transform.position, itemN.transform.position));
                }
            }
        }
    }
}
