/*
 * Describes one level. GetMap parses a comma-separated map string into grid cells, per-cell
 * attachments, the colour list and the number of slots that must be filled, and GetMapValue writes
 * the same format back. NextLevel and PreviewLevel step through the owning chapter's sections and
 * then into the neighbouring chapter in GameData.Chapters. Lock, pass, best-play and best-move
 * progress are stored in SaveData under keys prefixed with the level's Key, so Mode, Desc and
 * SectionIndex must be set before any of them is used.
 */
using System.Collections.Generic;

namespace Game
{
    public class LevelData
    {
        public LevelModeType Mode;
        public int ChapterIndex { get; set; }
        public int SectionIndex { get; set; }
        public string Desc;
        /// <summary>
        /// Distinct cell values from 1 to 99 in first-seen order; their count is the lower bound
        /// for BestMoveCount.
        /// </summary>
        public List<int> Colors = new List<int>();

        private List<string> _result;
        public List<string> Result {
            get
            {
                // A null result from GetResultData is not kept, so a level without results asks
                // again on each read.
                if(_result == null)
                {
                    _result = MonoSingleton<GameData>.Ins.GetResultData(this);
                }
                return _result;
            }
        }
        private string _key;

        public ChapterData Chapter { get; set; }
        public string Key
        {
            get
            {
                // Cached on first use, so later changes to Mode, Desc or SectionIndex do not move
                // the save keys.
                if (string.IsNullOrEmpty(_key)) _key = LevelName;
                return _key;
            }
        }

        public string LevelName
        {
            // SectionIndex is padded to three digits; index 7 gives a name ending in _007.
            get { return Mode + "_" + Desc + "_" + SectionIndex.ToString("D3"); }
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public EdgeType Edge { get; private set; }
        public int CompleteLength { get; private set; }//需要完成的槽位数
        public int[,] Cells;
        public string[,,] AttachValue;
        public string MapStr { get; set; }
        public string LevelValue;
        public bool IsWall { get; private set; }//是否有曲线
        public bool IsBridge { get; private set; }//是否有桥
        public bool IsCross { get; private set; }//是否有十字路口

        public void InitData(string data)
        {
            IsWall = false;
            IsBridge = false;
            IsCross = false;
            GetMap(data);
        }

        //通过字符串获取地图信息
        public void GetMap(string mapString)
        {
            if (string.IsNullOrEmpty(mapString))
            {
                return;
            }
            MapStr = mapString;
            // Quotes and line breaks are dropped, so the quoted text written by GetMapValue parses
            // back.
            mapString = mapString.Replace("\"", string.Empty);
            mapString = mapString.Replace("\n", string.Empty);
            mapString = mapString.Replace("\r", string.Empty);

            // Fields are width, height, edge type and attachment count, then one entry per cell in
            // row order; each entry is a cell value optionally followed by dot-separated
            // attachments.
            var values = mapString.Split(',');
            var width = values[0].CastType<int>();
            var height = values[1].CastType<int>();
            var edgeType = values[2].CastType<int>();
            var attachValueCount = values[3].CastType<int>();
            Width = width;
            Height = height;
            Edge = (EdgeType)edgeType;
            CompleteLength = 0;

            var startIndex = 4;
            Cells = new int[width, height];
            AttachValue = new string[width, height, 3];
            for (var w = 0; w < Width; w++)
            {
                for (var h = 0; h < Height; h++)
                {
                    // In a hexagon map the last row of each odd column does not exist; its Cells
                    // entry stays 0, but its field is still present because indices count a full
                    // Width by Height grid.
                    if (Edge == EdgeType.Hexagon && w % 2 == 1 && h == Height - 1) continue;

                    // Row-major: in a map 3 wide, cell (2,1) is field 1*3+2+4 = 9.
                    var index = h * Width + w + startIndex;
                    var value = values[index].Split('.');
                    var cellValue = value[0].CastType<int>();
                    if (cellValue > 0 && cellValue < 100 && !Colors.Contains(cellValue)) Colors.Add(cellValue);

                    // Values 0 to 99 count as slots to fill, and 1 to 99 also as colours; negative
                    // values and values from 100 up are left out of both.
                    if (cellValue >= 0 && cellValue < 100) CompleteLength++;
                    Cells[w, h] = cellValue;
                    //有附加类型
                    if (value.Length > 1)
                    {
                        // A cell with any attachment must carry all attachValueCount parts,
                        // otherwise value[k + 1] is out of range.
                        for (var k = 0; k < attachValueCount; k++)
                        {
                            AttachValue[w, h, k] = value[k + 1];
                        }
                        // Slot 0 marks a cross, slot 1 a bridge, which adds a second slot to fill,
                        // and slot 2 a wall.
                        if (!string.IsNullOrEmpty(AttachValue[w, h, 0])) IsCross = true;
                        if (!string.IsNullOrEmpty(AttachValue[w, h, 1])) { CompleteLength++; IsBridge = true; }
                        if (!string.IsNullOrEmpty(AttachValue[w, h, 2])) IsWall = true;
                    }
                }
            }
        }

        //输出 GetMap 读取的格式
        public string GetMapValue()
        {
            var mapString = string.Empty;
            // The array is always allocated with three slots, so the written count is 3 whatever
            // count was read.
            var attachValueCount = AttachValue.GetLength(2);
            mapString += Width + "," + Height + ","+ (int)Edge + "," + attachValueCount;
            // Rows outer and columns inner, matching the index GetMap reads; missing hexagon cells
            // are written as their stored 0.
            for (var h = 0; h < Height; h++)
            {
                for (var w = 0; w < Width; w++)
                {
                    mapString += "," + Cells[w, h];
                    // Attachments are written only for cells whose first slot GetMap filled.
                    if (AttachValue[w, h, 0] == null) continue;
                    for (var k = 0; k < attachValueCount; k++)
                    {
                        mapString += "." + AttachValue[w, h, k];
                    }
                }
            }
            mapString = "\"" + mapString + "\"";
            return mapString;
        }

        public LevelData NextLevel()
        {
            var chapter = Chapter;
            var sectionIndex = SectionIndex;
            var sectionList = chapter.SectionDic[Desc];
            var sectionListIndex = chapter.SectionList.IndexOf(sectionList);
            var chapterIndex = MonoSingleton<GameData>.Ins.Chapters.IndexOf(chapter);
            LevelData nextLevel = null;
            // Tries the next level in the section, then the first level of the next section, then
            // the first level of the next chapter if it has sections; after the last level of the
            // last chapter the result is null.
            if (sectionIndex < sectionList.Count - 1)
            {
                sectionIndex++;
                nextLevel = sectionList[sectionIndex];
            }
            else if (sectionListIndex < chapter.SectionList.Count - 1)
            {
                sectionListIndex++;
                sectionList = chapter.SectionList[sectionListIndex];
                nextLevel = sectionList[0];
            }
            else if (chapterIndex < MonoSingleton<GameData>.Ins.Chapters.Count - 1)
            {
                chapterIndex++;
                chapter = MonoSingleton<GameData>.Ins.Chapters[chapterIndex];
                if (chapter.SectionList.Count > 0)
                {
                    sectionList = chapter.SectionList[0];
                    nextLevel = sectionList[0];
                }
            }
            return nextLevel;
        }

        public LevelData PreviewLevel()
        {
            var chapter = Chapter;
            var sectionIndex = SectionIndex;
            var sectionList = chapter.SectionDic[Desc];
            var sectionListIndex = chapter.SectionList.IndexOf(sectionList);
            var chapterIndex = MonoSingleton<GameData>.Ins.Chapters.IndexOf(chapter);
            LevelData preLevel = null;
            // Mirrors NextLevel: the previous level in the section, else the last level of the
            // previous section, else the last level of the previous chapter's last section.
            if (sectionIndex > 0)
            {
                sectionIndex--;
                preLevel = sectionList[sectionIndex];
            }
            else if (sectionListIndex > 0)
            {
                sectionListIndex--;
                sectionList = chapter.SectionList[sectionListIndex];
                preLevel = sectionList[sectionList.Count - 1];
            }
            else if (chapterIndex > 0)
            {
                chapterIndex--;
                chapter = MonoSingleton<GameData>.Ins.Chapters[chapterIndex];
                sectionList = chapter.SectionList[chapter.SectionList.Count - 1];
                preLevel = sectionList[sectionList.Count - 1];
            }

            return preLevel;
        }

        #region Data from Save 

        public bool Lock
        {
            get
            {
                return SaveData.Get(Key + ".Lock", true);
            }
            private set { SaveData.Set(Key + ".Lock", value); }
        }

        public void UnLock()
        {
            if (!Lock) return;
            Lock = false;
        }

        public bool BestPlay
        {
            get
            {
                return SaveData.Get(Key + ".BestPlay", false);
            }
            set { SaveData.Set(Key + ".BestPlay", value); }
        }

        //通过的最小步数
        public int BestMoveCount
        {
            get
            {
                // int.MaxValue when no best has been stored.
                return SaveData.Get(Key + ".BestMoveCount", int.MaxValue);
            }
            set
            {
                var origin = SaveData.Get(Key + ".BestMoveCount", int.MaxValue);
                // Only a value below the stored one is saved, and it is raised to the colour
                // count: with 4 colours, saving 2 stores 4, and a later 3 is raised to 4 again.
                if (origin > 0 && value < origin)
                {
                    if (value < Colors.Count) value = Colors.Count;
                    SaveData.Set(Key + ".BestMoveCount", value);
                }
            }
        }

        //通过
        public bool Pass
        {
            get
            {
                return SaveData.Get(Key + ".Pass", false);
            }
            set { SaveData.Set(Key + ".Pass", value); }
        }

        public void PassLevel()
        {
            // Only the first pass unlocks the next level, which may be the first level of the next
            // chapter; that chapter's own lock is not touched.
            if (Pass) return;
            Pass = true;
            var next = NextLevel();
            next?.UnLock();
        }

        public void InitSaveData()
        {
            // Removes all four progress keys this class writes.
            SaveData.Delete(Key + ".Lock");
            SaveData.Delete(Key + ".Pass");
            SaveData.Delete(Key + ".BestMoveCount");
            SaveData.Delete(Key + ".BestPlay");
        }

        #endregion Data from Save 
    }
}
