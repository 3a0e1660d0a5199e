// Replacement for Aya.Maths, written from this game's calls: items that know their neighbours, and a
// shortest-path search over them (every step costs one, so the open list runs in order of cost).
using System.Collections.Generic;

namespace Aya.Maths
{
    public interface IAStartItem
    {
        /// <summary>The items one step on, when the step before came from last (null at the start).</summary>
        List<IAStartItem> GetNeighbors(IAStartItem last);
    }

    public static class AStar
    {
        /// <summary>The shortest path from start to end through items, both ends included; null when end cannot be reached.</summary>
        public static List<IAStartItem> Search(List<IAStartItem> items, IAStartItem start, IAStartItem end)
        {
            var allowed = new HashSet<IAStartItem>(items);
            var cameFrom = new Dictionary<IAStartItem, IAStartItem> { { start, null } };
            var open = new Queue<IAStartItem>();
            open.Enqueue(start);
            while (open.Count > 0)
            {
                var current = open.Dequeue();
                if (current == end)
                {
                    var path = new List<IAStartItem>();
                    for (var item = end; item != null; item = cameFrom[item]) path.Insert(0, item);
                    return path;
                }
                foreach (var next in current.GetNeighbors(cameFrom[current]))
                {
                    if (!allowed.Contains(next) || cameFrom.ContainsKey(next)) continue;
                    cameFrom.Add(next, current);
                    open.Enqueue(next);
                }
            }
            return null;
        }
    }
}
