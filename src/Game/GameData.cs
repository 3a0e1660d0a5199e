/*
 * Holds the chapter list and builds every level from text map assets, then reads per-level
 * solution data from JSON resources. GameData.Init must run first: it indexes chapters by mode and
 * calls LoadLevelData on each, which splits map assets into LevelData entries grouped into
 * sections by their description. Those lists back ChapterData's navigation, page and pass-count
 * queries. Lock and progress flags live in SaveData under keys built from the chapter's Key and
 * each level's Key. Neighbouring chapters are found by their position in the singleton's Chapters
 * list, so ChapterData depends on that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Aya.Data.Json;
using Aya.Inspector;

namespace Game
{
    /// <summary>
    /// One chapter's settings as edited in the inspector; its level collections stay null until
    /// LoadLevelData fills them.
    /// </summary>
    [Serializable]
    public class ChapterData
    {
        public LevelModeType Mode;
        public string Name;
        public string Desc;
        public Sprite Face;
        public Color FaceColor;
        public Color BackColor;
        public Color LockFaceColor;
        public Color LockBackColor;
        public Color LevelColor;
        public ChapterUnlockType UnlockType;
        public int UnlockValue;
        public List<string> SectionDesc;
        public List<TextAsset> Maps;

        /// <summary>
        /// Maps a section description to its levels; the same list objects appear in SectionList in
        /// first-seen order, so a level can be reached through either.
        /// </summary>
        public Dictionary<string, List<LevelData>> SectionDic { get; set; }
        public List<List<LevelData>> SectionList { get; set; }
        public List<LevelData> LevelList { get; set; }

        #region Data from Save

        /// <summary>
        /// Picks the section that holds the last level which is unlocked but not passed, or the
        /// first section when there is none.
        /// </summary>
        public int ShowPageIndex
        {
            get
            {
                // The scan runs backwards: with levels 0–2 passed, 3 unlocked and 4 locked, it
                // stops at index 3, and the section holding that level gives the index.
                var currentIndex = LevelList.Count - 1;
                for (; currentIndex >= 0; currentIndex--)
                {
                    var level = LevelList[currentIndex];
                    if (!level.Lock && !level.Pass) break;
                }
                if (currentIndex < 0) return 0;

                var resIndex = SectionList.Count - 1;
                for (; resIndex >= 0; resIndex--)
                {
                    var levelList = SectionList[resIndex];
                    if (levelList.Contains(LevelList[currentIndex])) break;
                }

                return resIndex;
            }
        }

        public int PassLevelCount
        {
            get
            {
                var result = 0;
                for (var i = 0; i < LevelList.Count; i++)
                {
                    if (LevelList[i].Pass) result++;
                }
                return result;
            }
        }

        private string _key;
        public string Key
        {
            get
            {
                // Cached on first read from the mode's enum name; it prefixes the chapter's save
                // keys and names its result resource.
                if (string.IsNullOrEmpty(_key)) _key = Mode.ToString();
                return _key;
            }
        }


        #endregion Data from Save


        public void LoadLevelData()
        {
            SectionDic = new Dictionary<string, List<LevelData>>();
            LevelList = new List<LevelData>();
            SectionList = new List<List<LevelData>>();
            // Numbers levels across the whole chapter, so ChapterIndex keeps counting across map
            // assets and sections.
            var chapterIndex = 0;
            // SectionDesc is read at each map asset's index, so it needs at least as many entries as
            // Maps; maps with the same description make one section.
            for (var mapIndex = 0; mapIndex < Maps.Count; mapIndex++)
            {
                var mapText = Maps[mapIndex].text;
                var desc = SectionDesc[mapIndex];
                var textArray = mapText.Split('\n');
                // Example: descriptions "a", "a", "b" with 2, 3 and 4 levels give section "a" with
                // SectionIndex 0–4 and section "b" with 0–3, while ChapterIndex runs 0–8.
                var levelArray = SectionDic.GetOrAdd(desc, new List<LevelData>());
                for (var levelIndex = 0; levelIndex < textArray.Length; levelIndex++)
                {
                    var data = new LevelData();
                    var text = textArray[levelIndex];
                    // Blank lines, such as the one after a trailing newline, make no level and use
                    // no index.
                    if (string.IsNullOrEmpty(text)) continue;
                    data.ChapterIndex = chapterIndex++;
                    // Desc and SectionIndex must be set before anything reads the level's Key,
                    // since Key is built from them and cached on first read.
                    data.SectionIndex = levelArray.Count;
                    data.Desc = desc;
                    data.Chapter = this;
                    data.Mode = Mode;
                    data.InitData(text);
                    levelArray.Add(data);
                    LevelList.Add(data);
                }
                // A section spread over several maps reuses one list, so this check keeps it
                // listed once.
                if (!SectionList.Contains(levelArray)) SectionList.Add(levelArray);
            }
        }

        public ChapterData NextChapterl()
        {
            // Found by this chapter's position in the singleton's list; the last chapter gives
            // null.
            var chapterIndex = MonoSingleton<GameData>.Ins.Chapters.IndexOf(this);
            ChapterData nextChapter = null;
            if (chapterIndex < MonoSingleton<GameData>.Ins.Chapters.Count - 1)
            {
                chapterIndex++;
                nextChapter = MonoSingleton<GameData>.Ins.Chapters[chapterIndex];
            }
            return nextChapter;
        }

        public ChapterData PreviewChapter()
        {
            var chapterIndex = MonoSingleton<GameData>.Ins.Chapters.IndexOf(this);
            ChapterData preChapter = null;
            if (chapterIndex > 0)
            {
                chapterIndex--;
                preChapter = MonoSingleton<GameData>.Ins.Chapters[chapterIndex];
            }
            return preChapter;
        }

        public bool Lock
        {
            get
            {
                // Only UnlockWithCoin chapters keep a saved flag, read with true as the default;
                // every other unlock type reads as unlocked.
                if (UnlockType == ChapterUnlockType.Unlock) return false;

                if (UnlockType == ChapterUnlockType.UnlockWithCoin)
                {
                    return SaveData.Get(Key + ".Lock", true);
                }

                return false;
            }
            private set { SaveData.Set(Key + ".Lock", value); }
        }

        public void UnLock()
        {
            // Does nothing when already unlocked; otherwise it also unlocks the chapter's first
            // level so it can be entered.
            if (!Lock) return;
            Lock = false;
            var first = LevelList.First();
            first?.UnLock();
        }

        public void InitSaveData()
        {
            // Clears the chapter's lock key and the saved keys of every level it loaded.
            SaveData.Delete(Key + ".Lock");
            for (var i = 0; i < LevelList.Count; i++)
            {
                var level = LevelList[i];
                level.InitSaveData();
            }
        }
    }

    //全局游戏静态数据
    public class GameData : MonoSingleton<GameData>
    {
        public int InitCoin = 5;
        public int RewardVidoeAddCoin = 1;

        [Reorderable]
        public List<Color> Colors;
        //正方形的曲线
        [Reorderable]
        public List<Sprite> Faces4;
        //六边形的曲线
        [Reorderable]
        public List<Sprite> Faces6;
        [Reorderable]
        public List<ChapterData> Chapters;

        [NonSerialized]
        public JObject Results;
        [NonSerialized]
        public Dictionary<LevelModeType, ChapterData> ChapterDic;

        public void Init()
        {
            InitLevelData();
        }

        private void InitLevelData()
        {
            // Dictionary.Add throws on a repeated key, so every chapter needs its own Mode.
            ChapterDic = new Dictionary<LevelModeType, ChapterData>();
            for (var chapterIndex = 0; chapterIndex < Chapters.Count; chapterIndex++)
            {
                var chapter = Chapters[chapterIndex];
                ChapterDic.Add(chapter.Mode, chapter);
                chapter.LoadLevelData();
            }
        }

        public List<string> GetResultData(LevelData level)
        {
            var chapter = level.Chapter;
            string resData = string.Empty;
            // Each call reloads and reparses the chapter's result asset; LevelData.Result keeps
            // the list once it is found.
            var resultText = Resources.Load<TextAsset>("Maps/" + chapter.Key + "_Result");
            if (resultText != null)
            {
                resData = resultText.text;
            }
            else
            {
                return null;
            }

            if (string.IsNullOrEmpty(resData)) return null;
            var results = JObject.Parse(resData);
            // Returns null when the asset is missing, empty or has no entry for the level's Key;
            // otherwise that entry is read as an array of strings.
            if (!results.Keys.ToList().Contains(level.Key))
            {
                return null;
            }

            var resultArray = results[level.Key].AsArray();
            var resultStrs = resultArray.ToArray(jToken => { return jToken.AsString(); });
            return resultStrs.ToList();
        }

    }

}
