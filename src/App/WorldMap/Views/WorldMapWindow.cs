/*
 * Shows the world map. WorldMapWindow forwards button clicks, parsing each button's Name as an
 * integer id, and WorldMapViewModel turns game data into bindable visibility, text and enabled
 * flags. The view model keeps dictionaries that map town scene ids, instance ids and chapter
 * numbers to their properties, so each refresh loops over a dictionary. OnDisplay calls
 * RefreshAll, which sets the unlocked chapter, writes the level labels, enables maps and then
 * applies the chapter of the player's respawn scene. A coroutine bobs the "New" marker while the
 * hero-instance unlock flag is set.
 */
using TaskRuntime;
using System;
using System.Collections;
using System.Collections.Generic;
using global::Controls;
using App.Attributes;
using App.Bindings2;
using App.Config.Scenes;
using App.DataTables;
using App.Scenes;
using App.Tables.Towns;
using App.Text2;
using App.WorldBoss;
using App.WorldMap.ViewModels;
using App.WorldMap.Views;
using global::App.Bindings.Sources;
using global::Dependency;
using Game.Client;
using GameDefinitions;
using HeroDungeons;
using ItemWrappers;
using Ui;
using UnityEngine;
using Visibility = App2.GuiCore.Visibility;

namespace App.WorldMap.Views
{
    [Name("UIWorldMap")]
    public class WorldMapWindow : BaseWindow
    {


        /// <summary>
        /// Last continent and scene ids parsed from clicked button names; int.Parse throws if a
        /// name is not numeric.
        /// </summary>
        private int SelectWorldNo;
        private int SelectMapID;

        public WorldMapWindow()
        {
            this.DataContext = new WorldMapViewModel(this);
        }


        #region Node_Event
        private void Close(StateButton btn)
        {
            Release();
        }

        // 点击大陆
        private void ClickWorld(StateButton rbtn)
        {
            // The button's Name is the chapter number. ApplyTownSelection redraws the town, map
            // and instance marks for that chapter without changing the unlocked range.
            SelectWorldNo = int.Parse(rbtn.Name);
            (DataContext as WorldMapViewModel).ApplyTownSelection(SelectWorldNo);
        }

        // 进入城镇
        private void EnterTown(StateButton btn)
        {
            // In a special scene the world boss popup is released first, before the scene change
            // is requested.
            if (GameGlobals.GetInstance().GetGameFlow().IsSpecialScene())
            {
                CloseSpeech();
            }

            // The button's Name is the target scene id sent in the change-scene request; the map
            // closes right after the request is sent.
            SelectMapID = int.Parse(btn.Name);
            RequestSender.GetInstance().SendChangeScene(SelectMapID);
            Release();
        }

        // 进入精英副本
        private void EnterElite(StateButton btn)
        {
            if (GameGlobals.GetInstance().GetGameFlow().IsSpecialScene())
            {
                CloseSpeech();
            }

            // The button's Name becomes the dungeon id read by HeroDungeonPanel. Clearing the
            // hero-instance unlock flag afterwards means the next RefreshAll starts no bounce, and
            // ApplyTownSelection hides the "New" badge.
            HeroDungeonPanel.HeroDungeonId = int.Parse(btn.Name);
            GameGlobals.GetInstance().GetGuiManager().OpenDungeonHero();
            GameGlobals.GetInstance().GetLocalPlayerState().RemoveUnlockFlag((int)GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_HEROINSTANCE);
            Release();
        }

        /// <summary>
        /// Releases the WorldBossPanel popup if the GUI manager currently has one.
        /// </summary>
        private void CloseSpeech()
        {
            BaseWindow speech = GameGlobals.GetInstance().GetGuiManager().GetPopup<WorldBossPanel>();
            if (speech != null)
            {
                speech.Release();
            }
        }


        #endregion

        public override void OnDisplay()
        {
            // Every display rebuilds all bindings from the current game state; the constructor
            // reads no game data.
            base.OnDisplay();
            (DataContext as WorldMapViewModel).RefreshAll();
        }

        public override void ArrangeOverride(App.Layout.ArrangeRect rect)
        {
            base.ArrangeOverride(rect);
        }
    }
}

namespace App.WorldMap.ViewModels
{
    /// <summary>
    /// Holds the map's bindable state. The number in a property name is the id it stands for: 1001
    /// to 1005 are town scene ids, 2261 to 2462 are instance ids, and Map1 to Map5 are chapters.
    /// </summary>
    public class WorldMapViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// 以下是任务显示
        /// </summary>
        public static BindableProperty Show1001 = RegisterVisibility("Show1001", Visibility.Visible);
        public static BindableProperty Show1002 = RegisterVisibility("Show1002", Visibility.Visible);
        public static BindableProperty Show1003 = RegisterVisibility("Show1003", Visibility.Visible);
        public static BindableProperty Show1004 = RegisterVisibility("Show1004", Visibility.Visible);
        public static BindableProperty Show1005 = RegisterVisibility("Show1005", Visibility.Visible);

        public static BindableProperty Text1001 = RegisterText("Text1001");
        public static BindableProperty Text1002 = RegisterText("Text1002");
        public static BindableProperty Text1003 = RegisterText("Text1003");
        public static BindableProperty Text1004 = RegisterText("Text1004");
        public static BindableProperty Text1005 = RegisterText("Text1005");

        /// <summary>
        /// Lock overlays start hidden; ApplyTownSelection shows each one exactly when the matching
        /// Show property is hidden.
        /// </summary>
        public static BindableProperty Lock1001 = RegisterVisibility("Lock1001", Visibility.Hidden);
        public static BindableProperty Lock1002 = RegisterVisibility("Lock1002", Visibility.Hidden);
        public static BindableProperty Lock1003 = RegisterVisibility("Lock1003", Visibility.Hidden);
        public static BindableProperty Lock1004 = RegisterVisibility("Lock1004", Visibility.Hidden);
        public static BindableProperty Lock1005 = RegisterVisibility("Lock1005", Visibility.Hidden);

        /// <summary>
        /// Enabled flags default to true through RegisterFlag until ApplyTownSelection or
        /// UpdateMapEnabled sets them.
        /// </summary>
        public static BindableProperty Enabled1001 = RegisterFlag("Enabled1001");
        public static BindableProperty Enabled1002 = RegisterFlag("Enabled1002");
        public static BindableProperty Enabled1003 = RegisterFlag("Enabled1003");
        public static BindableProperty Enabled1004 = RegisterFlag("Enabled1004");
        public static BindableProperty Enabled1005 = RegisterFlag("Enabled1005");

        /// <summary>
        /// 以下是支线显示
        /// </summary>
        public static BindableProperty Show2261 = RegisterVisibility("Show2261", Visibility.Visible);
        public static BindableProperty Show2262 = RegisterVisibility("Show2262", Visibility.Visible);
        public static BindableProperty Show2361 = RegisterVisibility("Show2361", Visibility.Visible);
        public static BindableProperty Show2362 = RegisterVisibility("Show2362", Visibility.Visible);
        public static BindableProperty Show2461 = RegisterVisibility("Show2461", Visibility.Visible);
        public static BindableProperty Show2462 = RegisterVisibility("Show2462", Visibility.Visible);

        public static BindableProperty Text2261 = RegisterText("Text2261");
        public static BindableProperty Text2262 = RegisterText("Text2262");
        public static BindableProperty Text2361 = RegisterText("Text2361");
        public static BindableProperty Text2362 = RegisterText("Text2362");
        public static BindableProperty Text2461 = RegisterText("Text2461");
        public static BindableProperty Text2462 = RegisterText("Text2462");

        public static BindableProperty Enabled2261 = RegisterFlag("Enabled2261");
        public static BindableProperty Enabled2262 = RegisterFlag("Enabled2262");
        public static BindableProperty Enabled2361 = RegisterFlag("Enabled2361");
        public static BindableProperty Enabled2362 = RegisterFlag("Enabled2362");
        public static BindableProperty Enabled2461 = RegisterFlag("Enabled2461");
        public static BindableProperty Enabled2462 = RegisterFlag("Enabled2462");

        public static BindableProperty HaveChance2261 = RegisterVisibility("HaveChance2261", Visibility.Visible);
        public static BindableProperty HaveChance2262 = RegisterVisibility("HaveChance2262", Visibility.Visible);
        public static BindableProperty HaveChance2361 = RegisterVisibility("HaveChance2361", Visibility.Visible);
        public static BindableProperty HaveChance2362 = RegisterVisibility("HaveChance2362", Visibility.Visible);
        public static BindableProperty HaveChance2461 = RegisterVisibility("HaveChance2461", Visibility.Visible);
        public static BindableProperty HaveChance2462 = RegisterVisibility("HaveChance2462", Visibility.Visible);

        //城市任务地图
        public static BindableProperty ShowMap1 = RegisterVisibility("ShowMap1", Visibility.Visible);
        public static BindableProperty ShowMap2 = RegisterVisibility("ShowMap2", Visibility.Visible);
        public static BindableProperty ShowMap3 = RegisterVisibility("ShowMap3", Visibility.Visible);
        public static BindableProperty ShowMap4 = RegisterVisibility("ShowMap4", Visibility.Visible);
        public static BindableProperty ShowMap5 = RegisterVisibility("ShowMap5", Visibility.Visible);

        public static BindableProperty EnabledMap1 = RegisterFlag("EnabledMap1");
        public static BindableProperty EnabledMap2 = RegisterFlag("EnabledMap2");
        public static BindableProperty EnabledMap3 = RegisterFlag("EnabledMap3");
        public static BindableProperty EnabledMap4 = RegisterFlag("EnabledMap4");
        public static BindableProperty EnabledMap5 = RegisterFlag("EnabledMap5");

        //在这里

        public static BindableProperty InThere = RegisterVisibility("InThere", Visibility.Visible);

        /// <summary>
        /// Badge shown only while chapter 1 is selected and the hero-instance unlock flag is set.
        /// </summary>
        public static BindableProperty HaveNew = RegisterVisibility("HaveNew", Visibility.Hidden);

        #region Lock
        /// <summary>
        /// Map a town scene id to its Show property (Mains), its label (TextMains) and its lock
        /// overlay (IsMains).
        /// </summary>
        Dictionary<int, BindableProperty> Mains;
        Dictionary<int, BindableProperty> TextMains;
        Dictionary<int, BindableProperty> IsMains;
        #endregion
        #region Mark
        /// <summary>
        /// Map a town scene id to its button's enabled flag, and an instance id to its Show
        /// property.
        /// </summary>
        Dictionary<int, BindableProperty> IsMainsEnabled;
        Dictionary<int, BindableProperty> IsMapID;
        #endregion
        #region Text
        /// <summary>
        /// Maps an instance id to its level label.
        /// </summary>
        Dictionary<int, BindableProperty> Text;
        #endregion
        #region Maps
        /// <summary>
        /// Map a chapter number to that map's visibility and enabled flag.
        /// </summary>
        Dictionary<int, BindableProperty> Maps;
        Dictionary<int, BindableProperty> IsMapEnabled;
        #endregion


        /// <summary>
        /// Highest unlocked chapter. It starts at 1, RefreshAll sets it from the latest unlocked
        /// town, and UpdateMapEnabled reads it.
        /// </summary>
        public int currentTownId;

        /// <summary>
        /// Bounce coroutine on the "New" marker, or null if none was started; StartBounceIfNew
        /// starts one only when this is null.
        /// </summary>
        private TaskHandle runningCoroutine;

        /// <summary>
        /// Owning window, used to find the "New" element that the bounce moves.
        /// </summary>
        private WorldMapWindow _inPanel;

        /// <summary>
        /// Only wires the id-to-property tables; no game data is read until RefreshAll.
        /// </summary>
        public WorldMapViewModel(WorldMapWindow inPanel)
        {
            currentTownId = 1;

            _inPanel = inPanel;

            #region AddPrivateVal
            Mains = new Dictionary<int, BindableProperty>(){
        { 1001, Show1001 },
        { 1002, Show1002 },
        { 1003, Show1003 },
        { 1004, Show1004 },
        { 1005, Show1005 },
      
      };

            IsMains = new Dictionary<int, BindableProperty>(){
        { 1001, Lock1001 },
        { 1002, Lock1002 },
        { 1003, Lock1003 },
        { 1004, Lock1004 },
        { 1005, Lock1005 },
      
      };

            TextMains = new Dictionary<int, BindableProperty>()
      {
        { 1001, Text1001 },
        { 1002, Text1002 },
        { 1003, Text1003 },
        { 1004, Text1004 },
        { 1005, Text1005 },
        
      };

            IsMainsEnabled = new Dictionary<int, BindableProperty>()
      {
        { 1001, Enabled1001 },
        { 1002, Enabled1002 },
        { 1003, Enabled1003 },
        { 1004, Enabled1004 },
        { 1005, Enabled1005 },
      
      };

            Maps = new Dictionary<int, BindableProperty>()
      {
        { 1, ShowMap1 },
        { 2, ShowMap2 } ,
        { 3, ShowMap3 },
        { 4, ShowMap4 } ,
        { 5, ShowMap5 }
      };

            IsMapEnabled = new Dictionary<int, BindableProperty>()
      {
        { 1, EnabledMap1 },
        { 2, EnabledMap2} ,
        { 3, EnabledMap3 },
        { 4, EnabledMap4 } ,
        { 5, EnabledMap5 }
      };

            IsMapID = new Dictionary<int, BindableProperty>()
      {
        { 2261, Show2261 },
        { 2262, Show2262 } ,
        { 2361, Show2361 },
        { 2362, Show2362 } ,
        { 2461, Show2461 } ,
        { 2462, Show2462 }
      };

            Text = new Dictionary<int, BindableProperty>()
      {
        { 2261, Text2261 },
        { 2262, Text2262 } ,
        { 2361, Text2361 },
        { 2362, Text2362 } ,
        { 2461, Text2461 } ,
        { 2462, Text2462 }
      };

            #endregion

        }

        /// <summary>
        /// 设置显示在这里
        /// </summary>
        private void SetInThere(int townId)
        {
            // The marker shows when the chapter of the player's respawn scene equals townId. For
            // example, with a respawn scene in chapter 2, townId 2 shows it and townId 3 hides it.
            int playerMapId = GameGlobals.GetInstance().GetGameFlow().GetRespawnSceneId();
            SceneInfo playerScene = GameGlobals.GetInstance().GetDataManager().Town().GetItem(playerMapId).Value;

            if (playerScene.GetPriority() == townId)
            {
                SetValue(InThere, Visibility.Visible);
                return;
            }
            SetValue(InThere, Visibility.Hidden);
        }

        public void RefreshAll()
        {
            // The chapter of the GetLatestUnlocked() scene sets how far maps are unlocked; UpdateMapEnabled must
            // run after this assignment.
            currentTownId = GameGlobals.GetInstance().GetDataManager().Town().GetLatestUnlocked().GetPriority();
            UpdateSlotLabels();
            UpdateMapEnabled();

            // The initially selected chapter is that of the player's respawn scene, not the latest
            // unlocked one.
            int playerMapId = GameGlobals.GetInstance().GetGameFlow().GetRespawnSceneId();
            ApplyTownSelection(GameGlobals.GetInstance().GetDataManager().Town().GetItem(playerMapId).Value.GetPriority());
            // Started last, after all bindings are set, and only if the unlock flag is set and no
            // bounce is running yet.
            StartBounceIfNew();
        }

        private void StartBounceIfNew()
        {
            bool hasNew = GameGlobals.GetInstance().GetLocalPlayerState().HasUnlockFlag((int)GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_HEROINSTANCE);
            if (hasNew && runningCoroutine == null)
            {
                runningCoroutine = GameGlobals.GetInstance().TaskManager.StartCoroutine(ActorShake(), 0u);
            }
        }

        private void UpdateMapEnabled()
        {
            // Map n is enabled when n is at most currentTownId. With currentTownId 3, maps 1 to 3
            // are enabled and maps 4 and 5 are disabled.
            foreach (KeyValuePair<int, BindableProperty> kvp in IsMapEnabled)
            {
                SetValue(kvp.Value, kvp.Key <= currentTownId);
            }
        }

        /// <summary>
        /// Builds two-line labels: the name, then a color code and the level text. A town shows the
        /// lowest and highest level of its normal instances; with levels 10, 15 and 20 it reads "Lv
        /// 10-20", red when the player is below 10 and green otherwise. An instance shows its own
        /// level, red when the player is below it.
        /// </summary>
        public void UpdateSlotLabels()
        {
            DataTable<SceneInfo> sceneTable = GameGlobals.GetInstance().GetDataManager().Town();
            int playerLevel;

            foreach (KeyValuePair<int, BindableProperty> kvp in TextMains)
            {
                ItemRef<SceneInfo> scene = sceneTable.GetItem(kvp.Key);
                int minLevel;
                int maxLevel;
                GetLevelRange(scene.ID, out minLevel, out maxLevel);

                string color = ColorPalette.GreenColor;
                playerLevel = GameGlobals.GetMainPlayer().GetActorInfo().Level;
                if (playerLevel < minLevel)
                {
                    color = ColorPalette.RedColor;
                }
                SetValue(kvp.Value, string.Format("{0}\n{1}Lv {2}-{3}", scene.Value.SceneName, color, minLevel, maxLevel));
            }

            TownInstanceTable townTable = GameGlobals.GetInstance().GetDataManager().InstanceScene();
            foreach (KeyValuePair<int, BindableProperty> kvp in Text)
            {
                ItemRef<SceneEntry> entry = townTable.GetItem(kvp.Key);
                // A missing instance ends the loop, so it and any entries enumerated after it keep
                // their previous text, which starts as an empty string.
                if (entry == null)
                {
                    break;
                }

                string color = ColorPalette.GreenColor;
                playerLevel = GameGlobals.GetMainPlayer().GetActorInfo().Level;
                if (playerLevel < entry.Value.GetSortOrder())
                {
                    color = ColorPalette.RedColor;
                }
                SetValue(kvp.Value, string.Format("{0}\n{1}Lv {2}", entry.Value.name, color, entry.Value.GetSortOrder()));
            }
        }

        /// <summary>
        /// Scans the town's normal instances for the lowest and highest GetSortOrder. With no
        /// instances, minLevel stays 999 and maxLevel stays -1; those values appear in the label,
        /// and the color is red for any player level below 999.
        /// </summary>
        private void GetLevelRange(int sceneId, out int minLevel, out int maxLevel)
        {
            List<ItemRef<SceneEntry>> instances = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetTownInstances(sceneId, GameConstants2.InstanceType.Normal);
            minLevel = 999;
            maxLevel = -1;
            foreach (ItemRef<SceneEntry> instance in instances)
            {
                int level = instance.Value.GetSortOrder();
                if (level < minLevel)
                {
                    minLevel = level;
                }
                if (level > maxLevel)
                {
                    maxLevel = level;
                }
            }
        }

        public void Dispose()
        {
            // Stops the bounce coroutine if one was started.
            if (runningCoroutine != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(runningCoroutine, null);
            }
        }


        /// <summary>
        /// Redraws everything that depends on the selected chapter: the "here" marker, town buttons
        /// and lock overlays, the visible map, enabled town buttons, instance marks and the "New"
        /// badge. Quest, level and unlock state are read on each call, so calling it again picks up
        /// changes to them.
        /// </summary>
        public void ApplyTownSelection(int chapterID)
        {
            int playerMapId = GameGlobals.GetInstance().GetGameFlow().GetRespawnSceneId();

            #region 是否显示在这里
            SetInThere(chapterID);
            #endregion

            DataTable<SceneInfo> sceneTable = GameGlobals.GetInstance().GetDataManager().Town();

            foreach (KeyValuePair<int, BindableProperty> kvp in Mains)
            {
                SceneInfo tempMainQuest = sceneTable.GetItem(kvp.Key).Value;

                // A town is shown with its lock hidden only when it belongs to chapterID and its
                // quest tier check passes; every other town is hidden with its lock shown.
                if (tempMainQuest.GetPriority() == chapterID)
                {
                    // 任务为空或者已交任务
                    if (string.IsNullOrEmpty(tempMainQuest.GetTier().ToString()) || GameGlobals.GetInstance().Quest.IsQuestLocked(tempMainQuest.GetTier()))
                    {
                        SetValue(kvp.Value, Visibility.Visible);
                        SetValue(IsMains[kvp.Key], Visibility.Hidden);
                        continue;
                    }
                }
                SetValue(kvp.Value, Visibility.Hidden);
                SetValue(IsMains[kvp.Key], Visibility.Visible);
            }

            // 城市任务地图
            foreach (var val in Maps)
            {
                // Only the map keyed by chapterID is visible; a chapterID outside 1 to 5 hides
                // them all.
                if (val.Key == chapterID)
                {
                    SetValue(val.Value, Visibility.Visible);
                }
                else
                {
                    SetValue(val.Value, Visibility.Hidden);
                }
            }

            foreach (KeyValuePair<int, BindableProperty> kvp in IsMainsEnabled)
            {
                // The button for the player's current respawn scene is disabled; other town
                // buttons follow the same rule as their visibility above.
                if (kvp.Key == playerMapId)
                {
                    SetValue(kvp.Value, false);
                }
                else
                {
                    SceneInfo tempMainQuest = sceneTable.GetItem(kvp.Key).Value;
                    if (tempMainQuest.GetPriority() == chapterID)
                    {
                        // 任务为空或者已交任务
                        if (string.IsNullOrEmpty(tempMainQuest.GetTier().ToString()) || GameGlobals.GetInstance().Quest.IsQuestLocked(tempMainQuest.GetTier()))
                        {
                            SetValue(kvp.Value, true);
                            continue;
                        }
                    }
                    SetValue(kvp.Value, false);
                }
            }

            #region Map mark
            TownInstanceTable townTable = GameGlobals.GetInstance().GetDataManager().InstanceScene();

            foreach (KeyValuePair<int, BindableProperty> kvp in IsMapID)
            {
                SceneEntry allMap = townTable.GetItem(kvp.Key).Value;
                SceneInfo cityMap = sceneTable.GetItem(allMap.GetRankOrder()).Value;

                // An instance mark shows when its town, looked up by GetRankOrder in the town
                // table, is in chapterID and the instance's level is at most the player's level.
                // For example, a level 30 instance stays hidden for a level 29 player.
                if (cityMap.GetPriority() == chapterID && allMap.GetSortOrder() <= GameGlobals.GetMainPlayer().GetActorInfo().Level)
                {
                    SetValue(kvp.Value, Visibility.Visible);
                }
                else
                {
                    SetValue(kvp.Value, Visibility.Hidden);
                }
            }
            #endregion

            if (chapterID == 1)
            {
                if (GameGlobals.GetInstance().GetLocalPlayerState().HasUnlockFlag((int)GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_HEROINSTANCE))
                {
                    SetValue(HaveNew, Visibility.Visible);
                }
                else
                {
                    SetValue(HaveNew, Visibility.Hidden);
                }
            }
            else
            {
                SetValue(HaveNew, Visibility.Hidden);
            }
        }

        #region 协程

        private IEnumerator ActorShake()
        {
            // Moves the "New" element up by about 10 units at 20 units per second, then back down,
            // each leg taking about half a second. The x and z positions keep their starting
            // values, and the outer loop never exits, so only Dispose stops the bounce.
            GameObject overActor = _inPanel.FindChildElement("New").GameObject;

            Vector3 originalPosition = overActor.transform.localPosition;
            float originalY = originalPosition.y;
            float floatStrength = 10;
            float startY = 0;
            float rate = 20;
            while (true)
            {
                while (startY <= floatStrength)
                {
                    startY += Time.deltaTime * rate;
                    overActor.transform.localPosition = new Vector3(originalPosition.x, originalY + startY, originalPosition.z);
                    yield return null;
                }
                while (startY >= 0)
                {
                    startY -= Time.deltaTime * rate;
                    overActor.transform.localPosition = new Vector3(originalPosition.x, originalY + startY, originalPosition.z);
                    yield return null;
                }
                yield return null;
            }
        }

        #endregion

        /// <summary>
        /// Registration helpers: visibility with a given default, text defaulting to an empty
        /// string, and flags defaulting to true.
        /// </summary>
        private static BindableProperty RegisterVisibility(string name, Visibility defaultValue)
        {
            return BindableProperty.Register(name, typeof(Visibility), typeof(WorldMapViewModel), new PropertyMetadata(defaultValue));
        }

        private static BindableProperty RegisterText(string name)
        {
            return BindableProperty.Register(name, typeof(string), typeof(WorldMapViewModel), new PropertyMetadata(""));
        }

        private static BindableProperty RegisterFlag(string name)
        {
            return BindableProperty.Register(name, typeof(bool), typeof(WorldMapViewModel), new PropertyMetadata(true));
        }
    }
}
