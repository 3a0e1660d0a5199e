/*
 * Resets the grid cell's Image, its own or a child's, to white.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GridItem : MonoBehaviour
    {
        //池中取出的格子恢复颜色
        public void Clear()
        {
            GetComponentInChildren<Image>().color = Color.white;
        }
    }
}
