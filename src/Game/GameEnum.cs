/*
 * Enums shared across the game: cell kinds and pass states, the edge count that also ends prefab
 * names, each chapter's mode, chapter unlock kinds and language indices.
 */
namespace Game
{
    //格子类型
    public enum CellType
    {
        None = -1,
        Path = 0,
        Node,
        Block = 100,
    }

    public enum CellStatus
    {
        Normal,
        Pass,
    }

    //边数，也是地图第三个值和预制体后缀
    public enum EdgeType
    {
        Square = 4,
        Hexagon = 6,
    }

    //每个章节一个模式
    public enum LevelModeType
    {
        Classic,
        Hexagon,
    }

    public enum ChapterUnlockType
    {
        Init,
        Unlock,
        UnlockWithCoin,
    }

    //顺序即 LanguageText.Value 的下标
    public enum LangugaeEnum
    {
        English,
        Chinese,
    }
}
