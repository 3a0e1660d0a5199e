/*
 * After a move, checks whether the board is complete; if it is, marks the level passed and shows
 * the clear dialog.
 */
using Aya.UI;

namespace Game
{
    public class GameModeBase : MonoSingleton<GameModeBase>
    {
        public LevelData Level;

        //棋盘填满即通关
        public void GameCheck()
        {
            if (!LinkCore.CheckComplete(Chessboard.Ins, out var completePathCount)) return;
            Level.PassLevel();
            UIController.Ins.Dialog.Show("UIClear");
        }
    }
}
