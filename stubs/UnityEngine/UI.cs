// Plain stand-in for Unity's UI components that the game uses, and the SceneManagement namespace
// that a using names.
using System;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    /// <summary>In each frame's layout pass, places its children in rows of cellSize inside its RectTransform.</summary>
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize;

        internal void Place()
        {
            var size = ((RectTransform)transform).sizeDelta;
            var columns = Math.Max(1, (int)Math.Round(size.x / cellSize.x));
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = (RectTransform)transform.GetChild(i);
                child.sizeDelta = cellSize;
                child.localPosition = new Vector3((i % columns + 0.5f) * cellSize.x - size.x / 2, size.y / 2 - (i / columns + 0.5f) * cellSize.y, 0);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    internal class Placeholder
    {
    }
}
