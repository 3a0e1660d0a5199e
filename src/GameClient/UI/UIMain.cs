/*
 * Opens the main menu, UIMain, on the UI controller's Menu layer.
 */
using Aya.UI;

namespace GameClient.UI
{
    public class UIMain : MonoSingleton<UIMain>
    {
        public void Show()
        {
            UIController.Ins.Menu.Show("UIMain");
        }
    }
}
