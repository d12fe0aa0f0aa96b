/*
 * Models one row in the NPC dialogue list: either a quest, whose text and state icon depend on
 * quest state and TalkStep, or a special battle-guide entry. Quest rows work out their content in
 * RefreshContent, which runs through SetData. NpcDialogPanel moves a quest through its lines by
 * raising TalkStep on a new item built for the same quest. Special rows hold no quest data, and
 * TryHandleSpecial starts their battle.
 */
using System;
using global::App.Bindings.Sources;
using App.Bindings2;
using App.Quests.Entries;
using App.Text2;
using Localization;
using global::Dependency;
using x;

namespace QuestDialog
{
    public class QuestTalkItem : ViewModelBase
    {
        /// <summary>
        /// None is the field's default, which quest rows keep; the special constructor rejects it.
        /// </summary>
        public enum SpecialFunc
        {
            None,
            BattleGuide1,
            BattleGuide2,
        }

        public static BindableProperty TalkContentProperty;
        public static BindableProperty StateImageVisibilityProperty;
        public static BindableProperty StateIconProperty;

        public QuestEntry QuestData;
        public NpcDialog.NpcDialogPanel OwnerPanel;
        /// <summary>
        /// Step 0 is the title row with its state icon; NpcDialogPanel raises the step as the
        /// dialogue advances.
        /// </summary>
        public int TalkStep;
        public SpecialFunc Special;

        static QuestTalkItem()
        {
            TalkContentProperty = BindableProperty.Register("TalkContent", typeof(string), typeof(QuestTalkItem), new PropertyMetadata(null));
            StateImageVisibilityProperty = BindableProperty.Register("StateImageVisibility", typeof(GuiCore.Visibility), typeof(QuestTalkItem), new PropertyMetadata(null));
            StateIconProperty = BindableProperty.Register("StateIcon", typeof(string), typeof(QuestTalkItem), new PropertyMetadata(null));
        }

        /// <summary>
        /// The step is reset before SetData so the first content is the step-0 title and icon.
        /// </summary>
        public QuestTalkItem(QuestEntry data, NpcDialog.NpcDialogPanel panel)
        {
            TalkStep = 0;
            OwnerPanel = panel;
            SetData(data);
        }

        /// <summary>
        /// Any value other than the two battle guides, None included, throws
        /// ArgumentOutOfRangeException. QuestData stays null.
        /// </summary>
        public QuestTalkItem(SpecialFunc sp)
        {
            Special = sp;
            StateImageVisibility = GuiCore.Visibility.Hidden;
            switch (sp)
            {
                case SpecialFunc.BattleGuide1:
                    TalkContent = App.GameGlobals.GetInstance().GetCurrentUserData().Localize("zhandouzhiyin-23");
                    break;
                case SpecialFunc.BattleGuide2:
                    TalkContent = App.GameGlobals.GetInstance().GetCurrentUserData().Localize("zhandouzhiyin-24");
                    break;
                default:
                    throw new ArgumentOutOfRangeException("sp");
            }
        }

        /// <summary>
        /// Returns false for None, which tells the caller to carry on with the quest dialogue.
        /// </summary>
        public bool TryHandleSpecial()
        {
            switch (Special)
            {
                case SpecialFunc.BattleGuide1:
                    App.GameGlobals.GetInstance().GetBattleManager().StartTutorialBattle();
                    return true;
                case SpecialFunc.BattleGuide2:
                    App.GameGlobals.GetInstance().GetBattleManager().StartBonusBattle();
                    return true;
            }
            return false;
        }

        public void SetData(QuestEntry data)
        {
            QuestData = data;
            RefreshContent();
        }

        /// <summary>
        /// With no quest data the content is set to an empty string without the colour prefix the
        /// TalkContent setter adds.
        /// </summary>
        public void RefreshContent()
        {
            if (QuestData == null)
            {
                UnityEngine.Debug.Log("m_data is null");
                SetValue(TalkContentProperty, "");
                return;
            }
            // The icon is hidden unless the step-0 case of a state shows it again; steps without a
            // case below leave the content unchanged.
            StateImageVisibility = GuiCore.Visibility.Hidden;
            if (QuestData.State == x.Game.QuestStateEnum.CAN_ACCEPT)
            {
                switch (TalkStep)
                {
                    case 0:
                        {
                            StateImageVisibility = GuiCore.Visibility.Visible;
                            // Quest ids below YellowQuestLimit get one icon variant and the rest
                            // get the other; each state has its own pair.
                            if (QuestData.QuestId < App.GameGlobals.GetInstance().Quest.YellowQuestLimit)
                            {
                                SetStateIcon("jiaoseduihua-huangsetanhao");
                            }
                            else
                            {
                                SetStateIcon("jiaoseduihua-lansetanhao");
                            }


                            // needreq starts as one space. If the player's level is below the
                            // GetScore value, a red translated notice is appended with its "level"
                            // placeholder set to that value. For a level 8 player and a value of
                            // 10, the row shows the title, a space and the notice naming 10.
                            string needreq = " ";
                            var parCTableMgr = App.GameGlobals.GetMainPlayer().GetActorInfo();
                            if (parCTableMgr.Level < QuestData.Config.Value.GetScore())
                            {
                                string temp = ColorPalette.RedColor +
                                              App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("zhuangbei-xuyaodengji", false);
                                needreq += LocaleHelper.FormatPlaceholders(temp, "level", ColorPalette.RedColor + QuestData.Config.Value.GetScore());
                            }

                            TalkContent = QuestData.Config.Value.GetTitle() +needreq;
                            break;
                        }
                    case 1:
                        {
                            // An empty description falls back to the same translated text that
                            // step 2 shows.
                            if (QuestData.Config.Value.GetDescription().Length > 0)
                            {
                                TalkContent = QuestData.Config.Value.GetDescription();
                            }
                            else
                            {
                                TalkContent = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("renwu-jiequ", false);
                            }
                            break;
                        }
                    case 2:
                        {
                            TalkContent = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("renwu-jiequ", false);
                            break;
                        }
                }
            }
            if (QuestData.State == x.Game.QuestStateEnum.CAN_COMPLETE)
            {
                switch (TalkStep)
                {
                    case 0:
                        {
                            StateImageVisibility = GuiCore.Visibility.Visible;
                            if (QuestData.QuestId < App.GameGlobals.GetInstance().Quest.YellowQuestLimit)
                            {
                                SetStateIcon("jiaoseduihua-huangsewenhao");
                            }
                            else
                            {
                                SetStateIcon("jiaoseduihua-lansewenhao");
                            }
                            TalkContent = QuestData.Config.Value.GetTitle();
                            break;
                        }
                    case 1:
                        {
                            // At steps 1 and 2 an empty text leaves the content as it was; a newly
                            // built item then keeps nothing from step 0, because the step is set
                            // before SetData.
                            if (QuestData.Config.Value.GetLabel().Length > 0)
                            {
                                TalkContent = QuestData.Config.Value.GetLabel();
                            }
                            break;
                        }
                    case 2:
                        {
                            if (QuestData.Config.Value.GetUrl().Length > 0)
                            {
                                TalkContent = QuestData.Config.Value.GetUrl();
                            }
                            break;
                        }
                }
            }
            if (QuestData.State == x.Game.QuestStateEnum.ACCEPT)
            {
                switch (TalkStep)
                {
                    case 0:
                        {
                            StateImageVisibility = GuiCore.Visibility.Visible;
                            SetStateIcon("jiaoseduihua-huisewenhao");
                            TalkContent = QuestData.Config.Value.GetTitle();
                            break;
                        }
                    case 1:
                        {
                            if (QuestData.Config.Value.GetNotes().Length > 0)
                            {
                                TalkContent = QuestData.Config.Value.GetNotes();
                            }
                            break;
                        }
                }
            }
        }

        public string TalkContent
        {
            get { return (string) GetValue(TalkContentProperty); }
            // The setter prefixes the default colour tag, and the getter returns the text with
            // that prefix.
            set { SetValue(TalkContentProperty, ColorPalette.DefaultColor + value); }
        }

        public GuiCore.Visibility StateImageVisibility
        {
            get { return (GuiCore.Visibility) GetValue(StateImageVisibilityProperty); }
            set { SetValue(StateImageVisibilityProperty, value); }
        }

        public string GetStateIcon()
        {
            return (string)GetValue(StateIconProperty);
        }

        public void SetStateIcon(string icon)
        {
            SetValue(StateIconProperty, icon);
        }
    }
}
