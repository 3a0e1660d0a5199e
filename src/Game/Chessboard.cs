/*
 * Builds and runs a puzzle board on a UI canvas. Init sizes the board from a LevelData grid,
 * creates background grids, cell items and walls, hands bridges and wrap-around mirror cells to an
 * end-of-frame callback, then resets paths and plays the reveal animation. Each colour's path is
 * an ordered cell list in Paths. AddPath, RemovePath, RevertPath and ClearPath edit these lists,
 * set cell colour and status and redraw through Lineboard, and the removing ones also call
 * GameModeBase's GameCheck. Square boards are laid out by GridLayoutGroup, hexagon boards by
 * computed positions.
 */
using System.Collections.Generic;
using System.Linq;
using Aya;
using Aya.Extension;
using Aya.Maths;
using Aya.Pool;
using Aya.Util;
using UnityEngine;
using UnityEngine.UI;
namespace Game
{

    public class Chessboard : MonoSingleton<Chessboard>
    {
        public LevelData Level => GameModeBase.Ins.Level;
        /// <summary>
        /// Indexed [x, y]. In hexagon boards the last row of each odd column stays null, so every
        /// full-grid loop checks for null. None-type cells are stored here but not in ItemList.
        /// </summary>
        public CellItem[,] Items { get; private set; }
        public GridItem[,] Grids { get; private set; }
        /// <summary>
        /// Filled by InitItem with CellItem instances only, in row-major order and without None
        /// cells; the animation loops cast back to CellItem and rely on this.
        /// </summary>
        public List<IAStartItem> ItemList { get; private set; }

        /// <summary>
        /// Side length of one cell in canvas units, set by InitGrid and reused for walls, bridges
        /// and mirror cells.
        /// </summary>
        public float ItemSize { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public EdgeType Edge { get; private set; }

        public Transform GridTrans;
        public Transform WallTrans;
        public Transform BridgeTrans;
        public Transform ItemTrans;
        public Transform LineTrans;
        public Transform FaceTrans;
        public Transform MaskTrans;

        public string GridPrefabName;
        public string ItemPrefabName;
        public GameObject WallPrefab;
        public BridgeItem BridgePrefab;

        public Pool ItemPool;

        /// <summary>
        /// Maps each colour index to that colour's path cells in drawing order. ClearPath rebuilds
        /// the keys from Level.Colors, and looking up a colour that isn't in the level throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<int, List<CellItem>> Paths;
        public Dictionary<int, List<CellItem>> Result;

        protected override void Awake()
        {
            base.Awake();
            // Paths starts empty, so the first ClearPath in Init has nothing to reset before it
            // adds the level's colours.
            Paths = new Dictionary<int, List<CellItem>>();
            this.ItemPool = PoolManager.Ins["Item"];
        }

        public void Start()
        {
        }

        /// <summary>
        /// Relies on Paths already holding the level's colours, which is why Init calls ClearPath
        /// first.
        /// </summary>
        public void PlayShowAnima()
        {
            int index = 0;
            for (int i = 0; i < ItemList.Count; i++)
            {
                CellItem item = ItemList[i] as CellItem;
                if (item.Type == CellType.Node)
                {
                    // Only Node cells are staggered, and the counter advances once per node. The
                    // step is 0.5 / (2 × colour count) seconds: with 3 colours, node 4 waits 4 ×
                    // 0.5 / 6 ≈ 0.33 s. If each colour has two nodes, the last delay stays just
                    // under 0.5 s.
                    float delay = index * 0.5f / (Paths.Count * 2);
                    item.PlayShowAnima(delay);

                    index++;
                }
            }
        }

        public void PlayHideAnima()
        {
            int index = 0;
            for (int i = 0; i < ItemList.Count; i++)
            {
                CellItem item = ItemList[i] as CellItem;
                if (item.Type == CellType.Node)
                {
                    float delay = index * 0.5f / (Paths.Count * 2);
                    item.PlayHideAnima(delay);

                    index++;
                }
                // The node staggering matches PlayShowAnima, but bridges are hidden at once for
                // every cell that has one, whatever its type.
                if (item.BridgeItem != null)
                {
                    item.BridgeItem.ShowHide();
                }
            }
        }

        /// <summary>
        /// Appends to the end of the colour's list, so list order is drawing order, which
        /// RevertPath relies on. Unlike the removing methods, it doesn't call GameCheck.
        /// </summary>
        public void AddPath(int colorIndex, CellItem item)
        {
            List<CellItem> items = Paths[colorIndex];

            items.Add(item);
            item.SetColor(colorIndex);
            item.SetStatus(CellStatus.Pass);
            Lineboard.Ins.RefreshLine();
        }

        public void RemovePath(int colorIndex, CellItem item)
        {
            List<CellItem> items = Paths[colorIndex];
            // List.Remove drops only the first occurrence and does nothing if the cell is missing;
            // the cell's visuals are reset either way.
            items.Remove(item);
            if (item.Type == CellType.Path)
            {
                // -1 is the no-colour value, which SetPathPassVisable also ignores.
                item.SetColor(-1);
            }
            item.SetPassVisable(false);
            item.SetStatus(CellStatus.Normal);
            Lineboard.Ins.RefreshLine();

            // Every single removal triggers a game check, so RevertPath and ClearPath can check
            // several times in one call.
            GameModeBase.Ins.GameCheck();
        }

        /// <summary>
        /// Cuts the path back to item. It walks from the tail toward the head, removing each cell
        /// until it reaches item, which it keeps. For [A, B, C, D] and item B it removes D and then
        /// C, leaving [A, B]. If item isn't in the list, every cell is removed. Walking backwards
        /// keeps the index valid while the tail shrinks.
        /// </summary>
        public void RevertPath(int colorIndex, CellItem item)
        {
            List<CellItem> items = Paths[colorIndex];
            for (int i = items.Count - 1; i >= 0; i--)
            {
                CellItem itm = items[i];
                if (itm != item)
                {
                    RemovePath(colorIndex, itm);
                }
                else
                {
                    break;
                }
            }
            // Refreshes once more so the line is redrawn even when nothing was removed.
            Lineboard.Ins.RefreshLine();
        }

        /// <summary>
        /// Clears the cells of every current colour before rebuilding the dictionary.
        /// ClearPath(int) only empties the lists, so enumerating Keys while it runs is allowed. The
        /// new keys come from GameModeBase's current Level, not from the level passed to Init, and
        /// a repeated colour in Level.Colors would make Add throw.
        /// </summary>
        public void ClearPath()
        {
            foreach (int colorIndex in Paths.Keys)
            {
                ClearPath(colorIndex);
            }
            Paths.Clear();
            for (int i = 0; i < Level.Colors.Count; i++)
            {
                Paths.Add(Level.Colors[i], new List<CellItem>());
            }
            // One more check after the per-colour ones; it is the only check when Paths was empty
            // beforehand.
            GameModeBase.Ins.GameCheck();
        }

        public void ClearPath(int colorIndex)
        {
            List<CellItem> items = Paths[colorIndex];
            for (int i = 0; i < items.Count; i++)
            {
                CellItem item = items[i];
                // As in RemovePath, plain path cells lose the colour; node cells keep it.
                if (item.Type == CellType.Path)
                {
                    item.SetColor(-1);
                }
                item.SetStatus(CellStatus.Normal);
                item.SetPassVisable(false);
            }
            // The list is emptied in one step after all its cells are reset, instead of cell by
            // cell as RevertPath does.
            items.Clear();
            Lineboard.Ins.RefreshLine();

            GameModeBase.Ins.GameCheck();
        }

        public void SetPathPassVisable(int colorIndex, bool visable)
        {
            // A negative index such as the -1 no-colour value is ignored; any other index missing
            // from Paths throws.
            if (colorIndex < 0)
            {
                return;
            }

            List<CellItem> items = Paths[colorIndex];
            for (int i = 0; i < items.Count; i++)
            {
                CellItem item = items[i];
                item.SetPassVisable(visable);
            }
        }

        public void Init(LevelData level)
        {
            // Width and Height must be set before InitGrid and InitItem, which size their loops
            // and arrays by them.
            Width = level.Width;
            Height = level.Height;

            RectTransform rect = GetComponent<RectTransform>();
            // Keeps the board's width and scales its height to the level's aspect ratio: a board
            // 720 wide showing a 6 × 8 level becomes 720 / 6 × 8 = 960 high.
            rect.SetHeight(rect.GetSize().x / Width * Height);

            // InitGrid must run before InitItem because hexagon items copy their size and position
            // from Grids.
            InitGrid(level);
            InitItem(level);
            InitWall(level);
            BridgeTrans.ClearChild();
            // Bridges and mirror cells are placed from item world positions, so they are created
            // in the ExecuteEndOfFrame callback rather than here; mirror cells are built only for
            // square boards.
            this.ExecuteEndOfFrame(() =>
            {
                InitBridge(level);
                if (level.IsCross && level.Edge == EdgeType.Square)
                {
                    InitCross(level);
                }
            });

            // Resets paths for the new level; it must come before PlayShowAnima, whose delays
            // divide by the colour count.
            ClearPath();
            PlayShowAnima();
        }

        public void InitGrid(LevelData level)
        {
            Edge = level.Edge;
            Grids = new GridItem[Width, Height];

            //------------清除Grid
            GridTrans.ClearChild();
            //------------父容器
            GridLayoutGroup gridGrid = GridTrans.GetComponent<GridLayoutGroup>();
            GridLayoutGroup gridItem = ItemTrans.GetComponent<GridLayoutGroup>();
            RectTransform sizeGrid = GridTrans.GetComponent<RectTransform>();
            RectTransform sizeItem = ItemTrans.GetComponent<RectTransform>();

            // A total width of 680 is divided by the longer side. A cross level adds two cells,
            // for the mirrored row or column on each edge. 5 × 7 gives 680 / 7 ≈ 97.1, or 680 / 9
            // ≈ 75.6 with cross; 4 × 4 gives 170, capped to 100. Hexagons are scaled up after the
            // cap, to at most 125.
            float totalWidth = 680;

            int max = Width > Height ? Width : Height;
            max += level.IsCross ? 2 : 0;

            ItemSize = totalWidth / max;
            if (ItemSize > 100)
            {
                ItemSize = 100;
            }
            if (Edge == EdgeType.Hexagon)
            {
                ItemSize *= 1.25f;
            }

            float totalWidth2 = ItemSize * Width;
            float totalHeight = ItemSize * Height;

            sizeGrid.SetSize(totalWidth2, totalHeight);
            sizeItem.SetSize(totalWidth2, totalHeight);

            gridGrid.cellSize = new Vector2(ItemSize, ItemSize);
            gridItem.cellSize = new Vector2(ItemSize, ItemSize);
            // Only square boards use the layout groups; hexagon cells are positioned by hand
            // below, and InitCross later turns both groups off.
            gridGrid.enabled = Edge == EdgeType.Square;
            gridItem.enabled = Edge == EdgeType.Square;

            if (Edge == EdgeType.Square)
            {
                // Rows outer and columns inner, so children are added row by row.
                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        int index = level.Cells[x, y];
                        GridItem grid = GameObject.Instantiate(Resources.Load<GridItem>(GridPrefabName + (int)Edge));
                        grid.transform.SetParent(GridTrans);
                        grid.transform.Reset();
                        grid.name = "grid_" + (x + 1) + "_" + (y + 1);
                        Grids[x, y] = grid;

                        grid.Clear();

                        // Cells coded -1 keep their background object but hide its image.
                        grid.transform.GetComponentInChildren<Image>().enabled = index != -1;
                    }
                }
            }
            else if (Edge == EdgeType.Hexagon)
            {
                for (int x = 0; x < Width; x++)
                {
                    // Odd columns hold one cell fewer (y < Height − 1), which gives the staggered
                    // hexagon shape; InitItem skips the same cells.
                    for (int y = 0; y < Height - x % 2; y++)
                    {
                        int index = level.Cells[x, y];
                        GridItem grid = GameObject.Instantiate(Resources.Load<GridItem>(GridPrefabName + (int)Edge));
                        grid.transform.SetParent(GridTrans);
                        grid.transform.Reset();
                        grid.name = "grid_" + (x + 1) + "_" + (y + 1);

                        RectTransform rect = grid.GetComponent<RectTransform>();
                        float sizeX = ItemSize;
                        // sizeY = ItemSize · √3 / 2, the height of a flat-topped regular hexagon
                        // of width ItemSize; with ItemSize 100 it is about 86.6.
                        float sizeY = (ItemSize / 2) * Mathf.Sqrt(3);
                        rect.SetSize(new Vector2(sizeX, sizeY));

                        // The column step is sizeX · (1 + 4 − 2√3) / 2 ≈ 0.768 · sizeX, and startX
                        // centres the columns on zero. For Width 5 and sizeX 100 the step is 76.8,
                        // and the columns sit at −153.6, −76.8, 0, 76.8 and 153.6.
                        float startX = -((Width / 2f) - 0.5f) * (sizeX + sizeX * (4 - 2 * Mathf.Sqrt(3))) / 2;
                        float startY = ((Height / 2f) - 0.5f) * sizeY;

                        float posX = (sizeX + sizeX * (4 - 2 * Mathf.Sqrt(3))) / 2 * x + startX;
                        // Rows run downward from startY, and odd columns drop half a cell to
                        // interlock with their neighbours. For Height 4 and sizeY 86.6, startY is
                        // 1.5 × 86.6 ≈ 129.9, so (0, 0) sits at 129.9 and (1, 0) at 86.6.
                        float posY = -sizeY * y - (x % 2) * 0.5f * sizeY + startY;
                        Vector2 pos = new Vector2(posX, posY);
                        rect.transform.localPosition = pos;
                        rect.transform.SetPositionZ(0);

                        Grids[x, y] = grid;

                        grid.Clear();

                        grid.transform.GetComponentInChildren<Image>().enabled = index != -1;
                    }
                }
            }
        }

        public void InitItem(LevelData level)
        {
            MaskTrans.ClearChild();
            ItemTrans.ClearChild();
            FaceTrans.ClearChild();
            Items = new CellItem[level.Width, level.Height];
            ItemList = new List<IAStartItem>();
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    // y > Height − 2 means the last row. In odd hexagon columns that cell has no
                    // grid, so Items stays null there.
                    if (Edge == EdgeType.Hexagon && x % 2 == 1 && y > Height - 2)
                    {
                        continue;
                    }
                    // The prefab name gets the numeric EdgeType as a suffix, so square and hexagon
                    // boards load different item prefabs.
                    GameObject inst = GameObject.Instantiate(Resources.Load(ItemPrefabName + (int)Edge), ItemTrans) as GameObject;
                    inst.transform.Reset();
                    inst.name = "item_" + (x + 1) + "_" + (y + 1);

                    CellItem item = inst.GetComponent<CellItem>();
                    item.X = x;
                    item.Y = y;

                    int index = level.Cells[x, y];
                    // Cell codes: 1–99 are nodes whose code is also their colour index, 0 is an
                    // empty path cell, -1 is no cell, and 100 or more is cast straight to
                    // CellType. Codes below -1 match no branch, and SetType isn't called.
                    if (index > 0 && index < 100)
                    {
                        item.SetType(CellType.Node);
                        item.SetColor(index);
                    }
                    else if (index == 0)
                    {
                        item.SetType(CellType.Path);
                    }
                    else if (index == -1)
                    {
                        item.SetType(CellType.None);
                    }
                    else if (index >= 100)
                    {
                        item.SetType((CellType)index);
                    }
                    // AttachValue has one layer per attachment: 0 marks a cross cell, 1 a bridge
                    // and 2 the walls. Each flag comes from whether the raw string is empty, not
                    // from the parsed number. Slot 2 of the int array stays 0 because walls go to
                    // WallValue.
                    item.AttachValue = new int[3];

                    string attachCross = level.AttachValue[x, y, 0];
                    item.AttachValue[0] = level.AttachValue[x, y, 0].CastType<int>();
                    item.IsCross = !string.IsNullOrEmpty(attachCross);

                    string attachBridge = level.AttachValue[x, y, 1];
                    item.AttachValue[1] = level.AttachValue[x, y, 1].CastType<int>();
                    item.IsBridge = !string.IsNullOrEmpty(attachBridge);

                    string attachWall = level.AttachValue[x, y, 2];
                    item.WallValue = new List<int>();
                    if (!string.IsNullOrEmpty(attachWall))
                    {
                        // Walls are numbers separated by '|': "1|3" becomes WallValue [1, 3].
                        string[] walls = attachWall.Split('|');
                        for (int i = 0; i < walls.Length; i++)
                        {
                            item.WallValue.Add(walls[i].CastType<int>());
                        }
                    }
                    item.IsWall = !string.IsNullOrEmpty(attachWall);

                    // Called after all three flags are set, so it sees this cell's final
                    // attachments.
                    item.SetAttach();

                    item.SetStatus(CellStatus.Normal);

                    Items[x, y] = item;
                    // None cells stay in Items for lookup by coordinate but are left out of
                    // ItemList.
                    if (item.Type != CellType.None)
                    {
                        ItemList.Add(item);
                    }

                    // The layout group doesn't place hexagon cells, so each item copies the size
                    // and local position of the grid cell at the same coordinates; InitGrid gave
                    // GridTrans and ItemTrans the same size.
                    if (Edge == EdgeType.Hexagon)
                    {
                        GridItem grid = Grids[x, y];
                        Vector2 size = grid.GetComponent<RectTransform>().GetSize();
                        item.GetComponent<RectTransform>().SetSize(size);
                        item.transform.localPosition = grid.transform.localPosition;
                    }
                }
            }
        }

        public void InitWall(LevelData level)
        {
            WallTrans.ClearChild();
            if (level.IsWall)
            {
                // Runs inside the ExecuteEndOfFrame callback and reads item world positions there.
                this.ExecuteEndOfFrame(() =>
                {
                    // Each wall is found once from each side. Keys store the two item names joined
                    // together, and a pair found in either order is skipped, so only one wall is
                    // made per pair.
                    List<string> keys = new List<string>();
                    for (int x = 0; x < Items.GetLength(0); x++)
                    {
                        for (int y = 0; y < Items.GetLength(1); y++)
                        {
                            CellItem item = Items[x, y];
                            if (item == null)
                            {
                                continue;
                            }
                            List<CellItem> neighbors = LinkCore.GetNeighbors(item);
                            for (int n = 0; n < neighbors.Count; n++)
                            {
                                CellItem itemN = neighbors[n];
                                if (LinkCore.CheckWall(item, itemN))
                                {
                                    if (keys.Contains(item.name + itemN.name) || keys.Contains(itemN.name + item.name))
                                    {
                                        continue;
                                    }
                                    GameObject wall = GameObject.Instantiate(WallPrefab);
                                    wall.transform.SetParent(WallTrans);

                                    string key = item.name + itemN.name;
                                    keys.Add(key);
                                    wall.name = "wall_" + key;

                                    RectTransform wallRect = wall.GetOrAddComponent<RectTransform>();
                                    // A wall is 0.9 × 0.12 of a cell, so with ItemSize 80 it is 72
                                    // by 9.6. It is centred on the midpoint between the two cells
                                    // and rotated to 90 minus the angle LinkCore.GetAngle gives
                                    // for the pair.
                                    wallRect.SetWidth(ItemSize * 0.9f);
                                    wallRect.SetHeight(ItemSize * 0.12f);
                                    wallRect.ResetLocal();
                                    Vector3 pos = (item.transform.position + itemN.transform.position) / 2;
                                    float angle = LinkCore.GetAngle(item.transform.position, itemN.transform.position);
                                    wallRect.position = pos;
                                    angle = 90 - angle;
                                    wallRect.SetEulerAnglesZ(angle);
                                }
                            }
                        }
                    }
                });
            }
        }

        public void InitCross(LevelData level)
        {
            //------------父容器
            GridLayoutGroup gridGrid = GridTrans.GetComponent<GridLayoutGroup>();
            GridLayoutGroup gridItem = ItemTrans.GetComponent<GridLayoutGroup>();
            // The layout groups are switched off so that the mirrored objects added to these
            // containers can be placed by position.
            gridGrid.enabled = false;
            gridItem.enabled = false;
            for (int x = 0; x < Items.GetLength(0); x++)
            {
                for (int y = 0; y < Items.GetLength(1); y++)
                {
                    CellItem itemP = Items[x, y];
                    if (itemP == null)
                    {
                        continue;
                    }
                    if (itemP.IsCross)
                    {
                        int cellValue = level.Cells[x, y];
                        {
                            //--------------克隆镜像Grid
                            GameObject grid = ItemPool.Spawn(Resources.Load(GridPrefabName + (int)Edge) as GameObject);
                            grid.transform.SetParent(GridTrans);
                            grid.transform.ResetLocal();
                            grid.name = "mirror_grid_" + (x + 1) + "_" + (y + 1);

                            RectTransform rect = grid.gameObject.GetOrAddComponent<RectTransform>();
                            rect.SetSize(ItemSize, ItemSize);

                            // For a -1 cell the mirror background is made fully transparent,
                            // rather than having its image disabled as in InitGrid.
                            if (cellValue == -1)
                            {
                                grid.transform.GetComponentInChildren<Image>().color = new Color(0, 0, 0, 0);
                            }

                            //--------------克隆镜像Item
                            GameObject inst = GameObject.Instantiate(Resources.Load(ItemPrefabName + (int)Edge), ItemTrans) as GameObject;
                            CellItem itemM = inst.GetComponent<CellItem>();
                            itemM.name = "mirror_item_" + (itemP.X + 1) + "_" + (itemP.Y + 1);
                            itemM.transform.ResetLocal();
                            rect = itemM.gameObject.GetOrAddComponent<RectTransform>();
                            rect.SetSize(ItemSize, ItemSize);

                            CellItem itemRef = null;
                            CellItem itemRefTo = null;
                            // Finds the cell on the opposite edge (itemRef) and that cell's inward
                            // neighbour (itemRefTo). Later checks override earlier ones, so a
                            // corner cell uses the row rule. itemRef is set only for cells on the
                            // border, and the board needs at least two cells in that direction.
                            if (itemP.X == 0)
                            {
                                itemRef = Items[Width - 1, itemP.Y];
                                itemRefTo = Items[Width - 2, itemP.Y];
                            }
                            if (itemP.X == Width - 1)
                            {
                                itemRef = Items[0, itemP.Y];
                                itemRefTo = Items[1, itemP.Y];
                            }
                            if (itemP.Y == 0)
                            {
                                itemRef = Items[itemP.X, Height - 1];
                                itemRefTo = Items[itemP.X, Height - 2];
                            }
                            if (itemP.Y == Height - 1)
                            {
                                itemRef = Items[itemP.X, 0];
                                itemRefTo = Items[itemP.X, 1];
                            }

                            // The mirror sits one step beyond itemRef, continuing the line from
                            // itemRefTo. For Width 5 and itemP at (0, 2), itemRef is (4, 2) and
                            // itemRefTo is (3, 2), so the mirror of (0, 2) appears where (5, 2)
                            // would be.
                            Vector3 offset = itemRef.transform.position - itemRefTo.transform.position;
                            itemM.transform.position = itemRef.transform.position + offset;
                            grid.transform.position = itemM.transform.position;

                            // CrossItem links the two opposite edge cells to each other as
                            // wrap-around partners.
                            itemP.CrossItem = itemRef;
                            itemRef.CrossItem = itemP;

                            itemM.SetType(itemP.Type);
                            itemM.SetColor(itemP.ColorIndex);
                            itemM.SetStatus(itemP.Status);
                            itemM.X = itemP.X;
                            itemM.Y = itemP.Y;
                            // The mirror shares itemP's AttachValue array instance; WallValue
                            // isn't copied.
                            itemM.AttachValue = itemP.AttachValue;
                            itemM.IsCross = itemP.IsCross;
                            itemM.IsBridge = itemP.IsBridge;
                            itemM.IsWall = itemP.IsWall;
                            itemM.SetAttach();

                            // Mirror and source reference each other. The mirror isn't added to
                            // Items or ItemList, so lookups by coordinate don't reach it and
                            // PlayShowAnima doesn't animate it.
                            itemM.MirrorItem = itemP;
                            itemP.MirrorItem = itemM;
                            itemM.IsMirror = true;

                            itemM.SetMask();
                        }
                    }
                }
            }
        }

        public void InitBridge(LevelData level)
        {
            // Runs from Init's end-of-frame callback. Each bridge cell gets a cell-sized
            // BridgeItem under BridgeTrans at the cell's world position, and the cell keeps a
            // reference so PlayHideAnima can hide it. Null entries from hexagon odd columns are
            // skipped.
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    CellItem item = Items[x, y];
                    if (item != null && item.IsBridge)
                    {
                        BridgeItem inst = GameObject.Instantiate(BridgePrefab, BridgeTrans);
                        RectTransform rect = inst.transform.GetOrAddComponent<RectTransform>();
                        rect.SetWidth(ItemSize);
                        rect.SetHeight(ItemSize);
                        inst.transform.position = item.transform.position;
                        inst.Clear();
                        item.BridgeItem = inst;
                    }
                }
            }
        }
    }
}
