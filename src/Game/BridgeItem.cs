/*
 * Shows or hides the bridge's Image: Clear turns it on, ShowHide turns it off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class BridgeItem : MonoBehaviour
    {
        public void Clear()
        {
            GetComponent<Image>().enabled = true;
        }

        public void ShowHide()
        {
            GetComponent<Image>().enabled = false;
        }
    }
}
