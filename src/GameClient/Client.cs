/*
 * Boots the game client. Start shows the UILoading menu and, a frame later, starts the Loading
 * coroutine. Loading selects PlayerPrefs storage, initialises GameData, registers the coin-change
 * callback, applies volume, resets data on first launch and preloads menus and dialogs; it then
 * shows the main menu, starts music and raises OnInited. Settings and coins are properties read
 * and written through SaveData keys with defaults. PlayCount acts as the first-run flag: it is 0
 * until Loading increments it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aya;
using Aya.DebugTool;
using Aya.Extension;
using Aya.Framework;
using Aya.Resource;
using Aya.Security;
using Aya.Security.Event;
using Aya.Sound;
using Aya.UI;
using Aya.UI.MessageBox;
using Aya.Util;
using GameClient.UI;
using Game;
using GardeTor.Analysis;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameClient
{
    public class Client : MonoSingleton<Client>
    {
        /// <summary>
        /// Change callbacks keyed by item name. Only "Coin" is registered, in Loading, and the Coin
        /// setter looks it up, so setting Coin before that throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, Action<int>> OnItemChange = new Dictionary<string, Action<int>>();
        public static Action OnInited = delegate { };
        public int LevelIndex;

        /// <summary>
        /// Incremented once per Loading run; 0 marks the first launch.
        /// </summary>
        public int PlayCount
        {
            get => SaveData.Get("PlayCount", 0);
            set => SaveData.Set("PlayCount", value);
        }

        /// <summary>
        /// A single stored volume, default 1, which Loading applies to both the SE and BGM
        /// channels.
        /// </summary>
        public float VolumeSE
        {
            get => SaveData.Get("VolumeSE", 1f);
            set => SaveData.Set("VolumeSE", value);
        }
        
        public int UISwitchLight
        {
            get => SaveData.Get("UISwitch_Light", 1);
            set => SaveData.Set("UISwitch_Light", value);
        }

        /// <summary>
        /// Stored as a plain int; every set passes the new value to the "Coin" callback.
        /// </summary>
        public cInt Coin
        {
            get => (cInt)SaveData.Get("Coin", 0);
            set
            {
                SaveData.Set("Coin", (int)value);
                OnItemChange["Coin"].Invoke((int)value);
            }
        }

        /// <summary>
        /// Loading copies this delegate into OnItemChange, so replacing the field afterwards
        /// doesn't change what the Coin setter invokes.
        /// </summary>
        public Action<int> OnCoinChange = a => { };

        protected override void Awake()
        {
            base.Awake();
            // Caps rendering at 60 frames per second.
            Application.targetFrameRate = 60;
        }

        private void Start()
        {
            UIController.Ins.Menu.Show("UILoading");
            // The loading menu is shown first; the coroutine starts a frame later.
            this.ExecuteNextFrame(() => { StartCoroutine(Loading()); });
        }

        private IEnumerator Loading()
        {
            yield return new WaitForSeconds(0.1f);

            float time = 0;
            // Stopwatch ids 1 and 2 time the data phase and the UI preload phase separately for
            // the log.
            StopwatchUtil.Start(1);
            // The storage type is chosen before GameData.Init and before any SaveData access
            // below.
            SaveData.Type = SaveData.SaveType.PlayerPrefs;

            GameData.Ins.Init();
            // Registered before the first-run block because InitAccountData sets Coin, whose
            // setter invokes this entry. Add would throw if Loading ran a second time.
            OnItemChange.Add("Coin", OnCoinChange);

            SfxManager.Ins.SetVolume(SfxType.SE, VolumeSE);
            SfxManager.Ins.SetVolume(SfxType.BGM, VolumeSE);
            // First launch only: clear the stored count, grant the starting coins and reset level
            // data.
            if (PlayCount == 0)
            {
                InitGameData();
                InitAccountData();
                InitLevelData();
            }

            time = StopwatchUtil.Stop(1);
            Debug.Log("[Loading]".ToMarkup(Color.cyan) + "\tData：" + time + " ms");
            yield return new WaitForSeconds(0.01f);

            StopwatchUtil.Start(2);

            UIController.Ins.Menu.Preload("UIMain");
            UIController.Ins.Menu.Preload("UIMode");
            UIController.Ins.Menu.Preload("UIRegular");
            UIController.Ins.Menu.Preload("UITimeTrial");
            UIController.Ins.Menu.Preload("UIGame");

            UIController.Ins.Dialog.Preload("UIOption");
            UIController.Ins.Dialog.Preload("UIClear");
            UIController.Ins.Dialog.Preload("UIWellDone");
            UIController.Ins.Tip.Preload("UIMessageBox");

            time = StopwatchUtil.Stop(2);
            Debug.Log("[Loading]".ToMarkup(Color.cyan) + "\tUI：" + time + " ms");

            yield return new WaitForSeconds(0.01f);
            // PlayCount becomes nonzero only here, after the first-run block and the UI preload.
            PlayCount++;
            UIController.Ins.Menu.Back();
            UI.UIMain.Ins.Show();
            SoundManager.Ins.PlayMusic();

            yield return new WaitForSeconds(0.01f);
            // Raised after the main UI and music start. It starts as an empty delegate, so
            // invoking it with no subscribers doesn't throw.
            OnInited();

            AnalysisManager.Instance.Event("Game Launch");
        }

        public static void InitGameData()
        {
            // Removes the stored launch count; Loading increments PlayCount afterwards.
            SaveData.Delete("PlayCount");
        }

        public static void InitAccountData()
        {
            // Goes through the Coin setter, so the "Coin" callback must already be registered.
            Ins.Coin = GameData.Ins.InitCoin;

            AnalysisManager.Instance.Event("TipsOutputData", "Other", "Init", GameData.Ins.InitCoin);
        }

        public static void InitLevelData()
        {
            // Every chapter's save data is initialised before any chapter's first level is
            // unlocked.
            for (int i = 0; i < GameData.Ins.Chapters.Count; i++)
            {
                ChapterData chapter = GameData.Ins.Chapters[i];
                chapter.InitSaveData();
            }

            for (int i = 0; i < GameData.Ins.Chapters.Count; i++)
            {
                ChapterData chapter = GameData.Ins.Chapters[i];
                if (chapter.UnlockType == ChapterUnlockType.Init)
                {
                    LevelData level = chapter.LevelList.First();
                    level.UnLock();
                }
            }

            // Clears the time-trial solved flags of each map for 60, 120, 240, 360 and 480. For
            // example, mode M and desc D give the keys TimeTrail_M_D_60_Solved through
            // TimeTrail_M_D_480_Solved.
            int[] timeFlags = new int[] { 60, 120, 240, 360, 480 };
            for (int i = 0; i < GameData.Ins.Chapters.Count; i++)
            {
                ChapterData chapter = GameData.Ins.Chapters[i];
                for (int j = 0; j < chapter.Maps.Count; j++)
                {
                    // SectionDesc has an entry for each map; maps that share one share its keys.
                    string desc = chapter.SectionDesc[j];
                    for (int s = 0; s < timeFlags.Length; s++)
                    {
                        string flag = timeFlags[s].ToString();
                        string key = "TimeTrail_" + chapter.Mode + "_" + desc + "_" + flag + "_Solved";

                        SaveData.Delete(key);
                    }
                }
            }

            // Persists the deletions and unlocks in one save.
            SaveData.Save();
        }
    }
}
