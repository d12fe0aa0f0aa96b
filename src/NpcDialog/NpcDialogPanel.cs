/*
 * Builds the view model for an NPC conversation window and moves the player through quest dialogue
 * with that NPC. RefreshTalkItems runs from the constructor. It reads the local player's pending
 * NPC id and looks up that NPC's talk config. From there it picks the function button label, sets
 * the name, text and portrait, and adds one QuestTalkItem for each quest whose active target is
 * that NPC. It also adds a battle-guide item for two fixed NPC ids. AdvanceTalk steps a chosen
 * item through its lines by quest state; when the lines run out it fires a one-shot callback,
 * sends the accept or finish request and broadcasts the close message. ShowItemDetail fills the
 * reward fields from a mission entry.
 */
using System;
using global::App.Bindings.Sources;
using App.Bindings2;
using App.Collections;
using App.Events;
using App.Text2;
using Game.Client;
using Logging;
using Messages;
using QuestDialog;
using global::Dependency;
using x;

namespace NpcDialog
{
    public class NpcDialogPanel : ViewModelBase
    {
        /// <summary>
        /// Fires when a CAN_ACCEPT quest's dialogue ends in AdvanceTalk, then is set to null, so it
        /// runs at most once per assignment.
        /// </summary>
        public System.Action OnAcceptCallback;

        /// <summary>
        /// Fires when a CAN_COMPLETE quest's dialogue ends, just before the finish request is sent,
        /// and is then set to null.
        /// </summary>
        public System.Action OnCompleteCallback;
        /// <summary>
        /// Unlike the accept and complete callbacks, this one is never cleared, so it fires on
        /// every advance of either battle-guide item.
        /// </summary>
        public System.Action OnBattleGuideCallback;

        public static BindableProperty TalkItemsProperty;
        public static BindableProperty ButtonVisibilityProperty;
        public static BindableProperty ButtonTextProperty;
        public static BindableProperty NpcTalkContentProperty;
        public static BindableProperty NpcNameProperty;
        public static BindableProperty NpcImageProperty;
        public static BindableProperty ScrollPosProperty;
        public static BindableProperty ValueYinbiProperty;
        public static BindableProperty ValueQianliProperty;
        public static BindableProperty ValueExpProperty;
        public static BindableProperty ValueJingshiProperty;
        public static BindableProperty EquipName1Property;
        public static BindableProperty EquipName2Property;
        public static BindableProperty IsHadEquip1Property;
        public static BindableProperty IsUnderQuestProperty;
        public static BindableProperty IsClickedItemProperty;
        public static BindableProperty CurTalkContentProperty;
        public static BindableProperty CurStateImageVisibilityProperty;
        public static BindableProperty CurStateIconProperty;
        public static BindableProperty CurTaskItemProperty;
        /// <summary>
        /// The same instance is stored in TalkItemsProperty by the constructor, and every method
        /// clears and refills it in place; assigning a new list here would leave the binding on the
        /// old one.
        /// </summary>
        private ObservableList<QuestTalkItem> talkItems;
        /// <summary>
        /// Holds the pending NPC id read by the last RefreshTalkItems, or 0 when none was pending;
        /// it is stored before the early returns, so GetNpcTaskId reports it even when the NPC has
        /// no talk config.
        /// </summary>
        private int npcTaskId;

        static NpcDialogPanel()
        {
            // Views bind by the registered name string, not by the field name; for example
            // ValueQianliProperty is bound as "ValueQianneng".
            TalkItemsProperty = BindableProperty.Register("TalkItems", typeof(ObservableList<QuestTalkItem>), typeof(NpcDialogPanel), new PropertyMetadata(null));
            ButtonVisibilityProperty = BindableProperty.Register("ButtonVisibility", typeof(GuiCore.Visibility), typeof(NpcDialogPanel), new PropertyMetadata(null));
            ButtonTextProperty = BindableProperty.Register("ButtonText", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            NpcTalkContentProperty = BindableProperty.Register("NpcTalkContent", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            NpcNameProperty = BindableProperty.Register("NpcName", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            NpcImageProperty = BindableProperty.Register("NpcImage", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            ScrollPosProperty = BindableProperty.Register("ScrollPos", typeof(float), typeof(NpcDialogPanel), new PropertyMetadata(0f));
            ValueYinbiProperty = BindableProperty.Register("ValueYinbi", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            ValueQianliProperty = BindableProperty.Register("ValueQianneng", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            ValueExpProperty = BindableProperty.Register("ValueExp", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            ValueJingshiProperty = BindableProperty.Register("ValueJingshi", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            EquipName1Property = BindableProperty.Register("EquipName1", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            EquipName2Property = BindableProperty.Register("EquipName2", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            // Starts visible; a zero first-reward id collapses it, and a non-zero one sets it
            // back to visible.
            IsHadEquip1Property = BindableProperty.Register("IsHadEquip1", typeof(GuiCore.Visibility), typeof(NpcDialogPanel), new PropertyMetadata(GuiCore.Visibility.Visible));
            // IsUnderQuest starts hidden and IsClickedItem starts visible; within this class only
            // ShowItemDetail changes them, swapping both.
            IsUnderQuestProperty = BindableProperty.Register("IsUnderQuest", typeof(GuiCore.Visibility), typeof(NpcDialogPanel), new PropertyMetadata(GuiCore.Visibility.Hidden));
            IsClickedItemProperty = BindableProperty.Register("IsClickedItem", typeof(GuiCore.Visibility), typeof(NpcDialogPanel), new PropertyMetadata(GuiCore.Visibility.Visible));
            CurTalkContentProperty = BindableProperty.Register("CurTalkContent", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            CurStateImageVisibilityProperty = BindableProperty.Register("CurStateImageVisibility", typeof(GuiCore.Visibility), typeof(NpcDialogPanel), new PropertyMetadata(null));
            CurStateIconProperty = BindableProperty.Register("CurStateIcon", typeof(string), typeof(NpcDialogPanel), new PropertyMetadata(null));
            CurTaskItemProperty = BindableProperty.Register("CurTaskItem", typeof(QuestTalkItem), typeof(NpcDialogPanel), new PropertyMetadata(null));
        }

        /// <summary>
        /// The list must be created and bound before RefreshTalkItems, which clears and fills it.
        /// </summary>
        public NpcDialogPanel()
        {
            talkItems = new ObservableList<QuestTalkItem>();
            SetValue(TalkItemsProperty, talkItems);
            RefreshTalkItems();
        }

        /// <summary>
        /// Stores the text as given, without the colour and count formatting that ShowItemDetail
        /// builds.
        /// </summary>
        public void SetEquipName1(string name)
        {
            SetValue(EquipName1Property, name);
        }

        public int GetNpcTaskId()
        {
            return npcTaskId;
        }

        /// <summary>
        /// Returns the item last passed to ShowItemDetail, or null if it has not been called.
        /// </summary>
        public QuestTalkItem GetCurTalkItem()
        {
            return (QuestTalkItem)GetValue(CurTaskItemProperty);
        }

        /// <summary>
        /// If there is no pending NPC (id 0) or it has no talk config, this returns early. The list
        /// is then left empty and the button hidden, and the name, text and portrait keep their
        /// earlier values.
        /// </summary>
        public void RefreshTalkItems()
        {
            talkItems.Clear();
            // Hiding first means the button stays hidden for any function type not matched below.
            // A partner NPC whose partner function is still locked also gets no button.
            SetValue(ButtonVisibilityProperty, GuiCore.Visibility.Hidden);
            var questData = App.GameGlobals.GetInstance().Quest.QuestBook;
            int npcFuncId = App.GameGlobals.GetInstance().GetLocalPlayerController().pendingNpcId;
            npcTaskId = npcFuncId;
            if (npcFuncId == 0)
            {
                return;
            }
            var funcNpcC = App.GameGlobals.GetInstance().GetDataManager().NpcTalk().GetItem(npcFuncId);
            if (funcNpcC == null)
            {
                return;
            }
            DebugLog.LogInfo("npc func type: " + funcNpcC.Value.GetFunctionType());
            var stringTable = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            // Only the partner branch also checks a function unlock; the shop and exchange
            // branches show their button whenever the type matches.
            if (funcNpcC.Value.GetFunctionType() == GameDefinitions.GameConstants2.NPCFuncType.NPCFUNC_PARTNER && App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_PARTNER))
            {
                SetValue(ButtonVisibilityProperty, GuiCore.Visibility.Visible);
                SetValue(ButtonTextProperty, stringTable.Translate("NPCFunction-huobanzhaomu", false));
            }
            else if (funcNpcC.Value.GetFunctionType() == GameDefinitions.GameConstants2.NPCFuncType.NPCFUNC_ITEM)
            {
                SetValue(ButtonVisibilityProperty, GuiCore.Visibility.Visible);
                SetValue(ButtonTextProperty, stringTable.Translate("shangren-1", false));
            }
            else if (funcNpcC.Value.GetFunctionType() == GameDefinitions.GameConstants2.NPCFuncType.NPCFUNC_SECRET)
            {
                SetValue(ButtonVisibilityProperty, GuiCore.Visibility.Visible);
                SetValue(ButtonTextProperty, stringTable.Translate("shangren-2", false));
            }
            else if (funcNpcC.Value.GetFunctionType() == GameDefinitions.GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE)
            {
                SetValue(ButtonVisibilityProperty, GuiCore.Visibility.Visible);
                SetValue(ButtonTextProperty, stringTable.Translate("shangren-3", false));
            }
            else if (funcNpcC.Value.GetFunctionType() == GameDefinitions.GameConstants2.NPCFuncType.NPCFUNC_LIMIT)
            {
                SetValue(ButtonVisibilityProperty, GuiCore.Visibility.Visible);
                SetValue(ButtonTextProperty, stringTable.Translate("shangren-4", false));
            }
            else if (funcNpcC.Value.GetFunctionType() == GameDefinitions.GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE1)
            {
                SetValue(ButtonVisibilityProperty, GuiCore.Visibility.Visible);
                SetValue(ButtonTextProperty, stringTable.Translate("huodong-shopexchange1", false));
            }
            else if (funcNpcC.Value.GetFunctionType() == GameDefinitions.GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE2)
            {
                SetValue(ButtonVisibilityProperty, GuiCore.Visibility.Visible);
                SetValue(ButtonTextProperty, stringTable.Translate("huodong-shopexchange2", false));
            }
            else if (funcNpcC.Value.GetFunctionType() == GameDefinitions.GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE3)
            {
                SetValue(ButtonVisibilityProperty, GuiCore.Visibility.Visible);
                SetValue(ButtonTextProperty, stringTable.Translate("huodong-shopexchange3", false));
            }
            // The one local variable is reused in turn. The quest text goes through the
            // NpcTalkContent setter, which substitutes the player's name. The Name goes through
            // the NpcName setter, which adds the default colour. The dialogue value becomes a
            // portrait path: a value "v" gives "NPCPic/v".
            string content = funcNpcC.Value.GetQuest();
            NpcTalkContent = content;
            content = funcNpcC.Value.Name;
            NpcName = content;
            content = funcNpcC.Value.GetDialogue();
            SetValue(NpcImageProperty, "NPCPic/" + content);
            // Sorts the quest book's own list in place with CompareByState, so the rows appear in
            // that order and the book keeps the sorted order afterwards.
            questData.Quests.Sort(App.GameGlobals.GetInstance().Quest.CompareByState);
            for (int i = 0; i < questData.Quests.Count; ++i)
            {
                // Quests that FindQuest cannot resolve are skipped, as are quests whose active
                // target is another NPC.
                var questco = App.GameGlobals.GetInstance().Quest.FindQuest(questData.Quests[i].QuestId);
                if (questco != null && questco.ActiveTargetId() == npcFuncId)
                {
                    var item = new QuestTalkItem(questco, this);
                    talkItems.Add(item);
                }
            }

            // Battle-guide rows are appended after the quest rows; the two ids are checked with
            // else-if, so at most one guide row is added.
            if (npcFuncId == GameConstants.GameConstants2.BattleGuideNpc1)
            {
                var item = new QuestTalkItem(QuestTalkItem.SpecialFunc.BattleGuide1);
                talkItems.Add(item);
            }
            else if (npcFuncId == GameConstants.GameConstants2.BattleGuideNpc2)
            {
                QuestTalkItem item2 = new QuestTalkItem(QuestTalkItem.SpecialFunc.BattleGuide2);
                talkItems.Add(item2);
            }
        }

        /// <summary>
        /// itemid is looked up in the mission data, not the item data. Item data is used only to
        /// name the reward items that entry points to. Showing the detail hides the clicked-item
        /// state, shows the under-quest state and remembers the task for GetCurTalkItem.
        /// </summary>
        public void ShowItemDetail(int itemid, QuestTalkItem task)
        {
            SetValue(IsClickedItemProperty, GuiCore.Visibility.Hidden);
            SetValue(IsUnderQuestProperty, GuiCore.Visibility.Visible);
            SetValue(CurTaskItemProperty, task);
            var itemDataManager = App.GameGlobals.GetInstance().GetDataManager().Item();

            var equipCfg = App.GameGlobals.GetInstance().GetDataManager().Mission().GetItem(itemid);
            // Each value is drawn in green by prefixing the colour tag to the number; a threshold
            // of 500 gives GreenColor followed by "500".
            SetValue(ValueYinbiProperty, ColorPalette.GreenColor + equipCfg.Value.GetThreshold());
            SetValue(ValueQianliProperty, ColorPalette.GreenColor + equipCfg.Value.GetCooldown());
            SetValue(ValueExpProperty, ColorPalette.GreenColor + equipCfg.Value.GetMultiplier());
            SetValue(ValueJingshiProperty, ColorPalette.GreenColor + equipCfg.Value.GetPriority());
            // A zero first reward id collapses the first reward row; otherwise the row is made
            // visible again and filled.
            if (equipCfg.Value.GetTimeout() != 0)
            {
                SetValue(IsHadEquip1Property, GuiCore.Visibility.Visible);
                var item1Config = itemDataManager.GetItem(equipCfg.Value.GetTimeout());
                // The text is built as: level colour taken from the item's GetStat12, the item
                // name, the default colour, "*", then green and the count from GetTier. An item
                // "Sword" with tier 3 reads Sword*3 in those colours.
                SetValue(EquipName1Property, ColorPalette.GetLevelColor(item1Config.Value.GetStat12()) + item1Config.Value.name + ColorPalette.DefaultColor + "*" + ColorPalette.GreenColor + equipCfg.Value.GetTier());
            }
            else
            {
                SetValue(IsHadEquip1Property, GuiCore.Visibility.Collapsed);
            }

            // A zero second-reward id clears the EquipName2 text.
            if (equipCfg.Value.GetStock() != 0)
            {
                var item2Config = itemDataManager.GetItem(equipCfg.Value.GetStock());
                // Same layout as the first reward, with the count taken from GetWeight.
                SetValue(EquipName2Property, ColorPalette.GetLevelColor(item2Config.Value.GetStat12()) + item2Config.Value.name + ColorPalette.DefaultColor + "*" + ColorPalette.GreenColor + equipCfg.Value.GetWeight());
            }
            else
            {
                SetValue(EquipName2Property, string.Empty);
            }
        }

        /// <summary>
        /// A null item is ignored. Battle-guide items fire OnBattleGuideCallback, start their
        /// battle and return. A quest item moves one step, shows that step's line and replaces the
        /// list with a fresh item for the same quest. When no line is left, it sends the request
        /// for the quest's state and closes the window.
        /// </summary>
        public void AdvanceTalk(QuestTalkItem talk)
        {
            if (talk == null)
            {
                return;
            }

            if (talk.Special == QuestTalkItem.SpecialFunc.BattleGuide1 || talk.Special == QuestTalkItem.SpecialFunc.BattleGuide2)
            {
                if (OnBattleGuideCallback != null)
                {
                    OnBattleGuideCallback();
                }
            }

            // Special items carry no QuestData, so they must return here before dc is read.
            if (talk.TryHandleSpecial())
            {
                return;
            }

            var dc = talk.QuestData;
            QuestTalkItem newTalk = null;

            // The step is increased before the switch, so the first advance from the title row
            // (step 0) shows step 1.
            talk.TalkStep++;
            var isDone = false;
            // CAN_ACCEPT: step 1 shows the subtitle, step 2 the goal and step 3 ends. An empty
            // text at a step ends at once; for example, an empty subtitle makes the first advance
            // accept the quest.
            if (dc.State == x.Game.QuestStateEnum.CAN_ACCEPT)
            {
                switch (talk.TalkStep)
                {
                    case 1:
                        if (dc.Config.Value.GetSubtitle().Length == 0)
                        {
                            isDone = true;
                            break;
                        }
                        NpcTalkContent = dc.Config.Value.GetSubtitle();
                        break;
                    case 2:
                        if (dc.Config.Value.GetGoal().Length == 0)
                        {
                            isDone = true;
                            break;
                        }
                        NpcTalkContent = dc.Config.Value.GetGoal();
                        break;
                    case 3:
                        isDone = true;
                        break;
                }
            }
            // CAN_COMPLETE follows the same pattern: step 1 shows the tag, step 2 the path and
            // step 3 ends. An empty text at a step also ends at once.
            if (dc.State == x.Game.QuestStateEnum.CAN_COMPLETE)
            {
                switch (talk.TalkStep)
                {
                    case 1:
                        if (dc.Config.Value.GetTag().Length == 0)
                        {
                            isDone = true;
                            break;
                        }
                        NpcTalkContent = dc.Config.Value.GetTag();
                        break;
                    case 2:
                        if (dc.Config.Value.GetPath().Length == 0)
                        {
                            isDone = true;
                            break;
                        }
                        NpcTalkContent = dc.Config.Value.GetPath();
                        break;
                    case 3:
                        isDone = true;
                        break;
                }
            }
            // ACCEPT has a single extra line, the hint; any later step, or an empty hint, ends the
            // talk.
            if (dc.State == x.Game.QuestStateEnum.ACCEPT)
            {
                switch (talk.TalkStep)
                {
                    case 1:
                        if (dc.Config.Value.GetHint().Length == 0)
                        {
                            isDone = true;
                            break;
                        }
                        NpcTalkContent = dc.Config.Value.GetHint();
                        break;
                    default:
                        isDone = true;
                        break;
                }
            }
            
            // The callback is cleared before the request is sent. For an ACCEPT quest neither
            // branch matches, so only the close message is broadcast.
            if (isDone)
            {
                if (dc.State == x.Game.QuestStateEnum.CAN_ACCEPT)
                {
                    if (OnAcceptCallback != null)
                    {
                        OnAcceptCallback();
                        OnAcceptCallback = null;
                    }
                    // Sends the quest id together with the config's GetPower value.
                    RequestSender.GetInstance().SendStatePairRequestE(dc.QuestId, dc.Config.Value.GetPower());
                }
                else if (dc.State == x.Game.QuestStateEnum.CAN_COMPLETE)
                {
                    if (OnCompleteCallback != null)
                    {
                        OnCompleteCallback();
                        OnCompleteCallback = null;
                    }
                    
                    // Writes the "FinishQuest" account setting before sending the finish request
                    // with the config's GetCost value.
                    App.GameGlobals.GetInstance().GetGuiManager().SaveAccountSetting("FinishQuest");
                    RequestSender.GetInstance().SendFinishQuest(dc.QuestId, dc.Config.Value.GetCost());
                }
                EventBus.BroadcastEmpty(MessageKeys.CloseNpcTalkWindow);
            }
            else
            {
                // The new item's constructor resets TalkStep to 0 and fills step-0 content.
                newTalk = new QuestTalkItem(dc, this);
            }

            if (newTalk != null)
            {
                // The step is copied first, and SetData then refreshes the content; in the other
                // order the row would keep showing the step-0 title and icon.
                newTalk.TalkStep = talk.TalkStep;
                // Only the continuing quest stays in the list, so other quests' rows vanish while
                // a dialogue runs.
                talkItems.Clear();
                talkItems.Add(newTalk);
                newTalk.SetData(dc);
            }
            else
            {
                talkItems.Clear();
            }
            // Writing 0.1 first means the final write of 0 is a change of value even when the
            // position was already 0.
            SetValue(ScrollPosProperty, 0.1f);
            SetValue(ScrollPosProperty, 0f);
        }

        public GuiCore.Visibility ButtonVisibility
        {
            get { return (GuiCore.Visibility) GetValue(ButtonVisibilityProperty); }
            set { SetValue(ButtonVisibilityProperty, value); }
        }

        public string ButtonText
        {
            get { return (string) GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        /// <summary>
        /// The setter replaces the "_PLAYERNAME" placeholder with the main player's name before
        /// storing, so the getter returns the substituted text.
        /// </summary>
        public string NpcTalkContent
        {
            get { return (string) GetValue(NpcTalkContentProperty); }
            set { SetValue(NpcTalkContentProperty, App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormatWith(false, value, "_PLAYERNAME", App.GameGlobals.GetMainPlayer().GetActorInfo().Name)); }
        }

        /// <summary>
        /// The setter prefixes the default colour tag, and the getter returns the text with that
        /// prefix.
        /// </summary>
        public string NpcName
        {
            get { return (string) GetValue(NpcNameProperty); }
            set { SetValue(NpcNameProperty, ColorPalette.DefaultColor + value); }
        }

        /// <summary>
        /// Stores the value unchanged; RefreshTalkItems adds the "NPCPic/" prefix itself and writes
        /// the property directly.
        /// </summary>
        public string NpcImage
        {
            get { return (string) GetValue(NpcImageProperty); }
            set { SetValue(NpcImageProperty, value); }
        }
    }
}
