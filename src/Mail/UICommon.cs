/*
 * Keeps the mail list for notification mails. The stored mails sit in a dictionary held by the UI
 * manager under "player:mail_items", which is created and stored there if it is missing.
 * MailManager builds a MailEntry for each stored mail that passes isShow and the level check, then
 * merges the player's pending messages and later NetMailInfo events, keeping one entry per type
 * id. A MailEntry shows a localized message box when Show is called and can jump to a related
 * screen. Show drops the mail from the stored dictionary through the delete callback, and the
 * box's buttons remove the entry from the visible list through ReleaseEntry.
 */
using System;
using System.Collections.Generic;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Partners.Ui;
using App.Talents2;
using Arena;
using ArmyEvents;
using Equipment;
using Game.MessageBox;
using GameDefinitions;
using Logging;
using Mail;
using MailEntries;
using Messages;
using Models.Properties;
using global::App.Bindings.Sources;

namespace Mail
{
    /// <summary>
    /// 邮箱对象
    /// </summary>
    internal class MailManager : global::Dependency.ViewModelBase, IDisposable
    {
        /// <summary>
        /// Registered as "Items" with type IEnumerable; it holds mItems until Dispose sets it to
        /// null.
        /// </summary>
        private static readonly BindableProperty ItemsProp;
        private ObservableList<MailEntry> mItems;
        private SubscriptionGroup messageHandler;
        /// <summary>
        /// The same dictionary object the UI manager holds, so removals made here persist into the
        /// next MailManager. It is keyed by mail type id.
        /// </summary>
        private Dictionary<int, PropertiesRecord> mAlmMailList;
        /// <summary>
        /// Maps type id to the entry currently built for it, so a newer mail of the same type can
        /// replace the older entry in mItems.
        /// </summary>
        private Dictionary<int, MailEntry> mEntries = new Dictionary<int, MailEntry>();

        public static void Dummy()
        {

        }
        /// <summary>
        /// DataContext 构造函数
        /// </summary>
        public MailManager()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            messageHandler = new SubscriptionGroup();
            this.mItems = new ObservableList<MailEntry>();
            this.SetValue(MailManager.ItemsProp, this.mItems);
            this.mAlmMailList = GameGlobals.GetInstance().GetUiManager().GetValue<Dictionary<int, PropertiesRecord>>("player:mail_items");
            if (this.mAlmMailList == null)
            {
                this.mAlmMailList = new Dictionary<int, PropertiesRecord>();
                GameGlobals.GetInstance().GetUiManager().SetValue("player:mail_items", this.mAlmMailList);
            }
            // The subscription is made before the stored and pending mails are processed. Pending
            // mails run after the stored ones, so a pending mail replaces a stored entry of the
            // same type.
            messageHandler.SubscribeDefault(MessageKeys.NetMailInfo, new Action<ArmyEvent>(onRecivedYouJian));
            updateMeaageItems();
            List<PropertiesRecord> pending = GameGlobals.GetInstance().GetLocalPlayerState().PendingMessages;
            if (pending != null)
            {
                foreach (PropertiesRecord record in pending)
                {
                    onRecivedYouJian(record);
                }
                // Cleared after every pending record has been merged, so each one is handled once
                // by this manager.
                GameGlobals.GetInstance().GetLocalPlayerState().PendingMessages.Clear();
            }
        }
        /// <summary>
		/// 初始化邮件列表
		/// </summary>
        private void updateMeaageItems()
        {
            // Entries are added in the dictionary's enumeration order. Only the list is changed
            // inside this loop, not the dictionary.
            foreach (KeyValuePair<int, PropertiesRecord> pair in this.mAlmMailList)
            {
                if (!this.isShow(pair.Key))
                {
                    continue;
                }
                // Type 1 has a second gate besides its unlock check: it is skipped while Level is
                // below 11. For example, Level 10 hides it and Level 11 shows it. onRecivedYouJian
                // applies the same rule.
                if (pair.Key == 1 && GameGlobals.GetMainPlayer().GetActorInfo().Level < 11)
                {
                    continue;
                }
                // The entry takes its type from the record's Id, while mEntries is keyed by the
                // dictionary key.
                MailEntry mailItem = new MailEntry(this, pair.Value.Id, pair.Value.Properties, new Action<int>(deleteCallBack));
                mailItem.UpdateVisibility();
                this.mItems.Add(mailItem);
                this.mEntries[pair.Key] = mailItem;
            }
        }

        /// <summary>
        /// 消费成功后 移除物品
        /// </summary>
        /// <param name="id">邮件ID</param>
        private void deleteCallBack(int id)
        {
            // Removes the stored mail so the next MailManager does not rebuild it. The visible
            // entry stays until ReleaseEntry runs; a missing id is ignored by Dictionary.Remove.
            this.mAlmMailList.Remove(id);
        }

        public void Dispose()
        {
            messageHandler.UnsubscribeAll();
            // Clearing the bound value detaches the list from the view; mItems itself is not
            // cleared.
            this.SetValue(MailManager.ItemsProp, null);
        }
        /// <summary>
        /// 收到邮件消息
        /// </summary>
        /// <param name="obj">邮箱消息</param>
        private void onRecivedYouJian(ArmyEvent obj)
        {
            // The event must be a PropertiesRecord. Any other type makes message null, and reading
            // Id then throws.
            PropertiesRecord message = obj as PropertiesRecord;
            if (!this.isShow(message.Id))
            {
                return;
            }

            if (message.Id == 1 && GameGlobals.GetMainPlayer().GetActorInfo().Level < 11)
            {
                return;
            }

            // 替换消息
            if (this.mAlmMailList.ContainsKey(message.Id))
            {
                this.mAlmMailList[message.Id] = message;
            }
            else
            {
                this.mAlmMailList.Add(message.Id, message);
            }
            MailEntry oldItem;
            // For example, two mails with Id 1004 leave only the second entry in mItems.
            if (this.mEntries.TryGetValue(message.Id, out oldItem))
            {
                this.mItems.Remove(oldItem);
            }

			MailEntry mailItem = new MailEntry(this, message.Id, message.Properties, new Action<int>(this.deleteCallBack));
            mailItem.UpdateVisibility();
            this.mItems.Add(mailItem);
            this.mEntries[message.Id] = mailItem;
        }

		/// <summary>
		/// 是否展示某类型的邮件
		/// </summary>
		/// <param name="id">邮件ID</param>
		/// <returns></returns>
		private bool isShow(int id)
		{
			// Type ids with no case return false, so they are never listed. 201, 301, 401 and 601
			// share the army unlock; 501 and 1004 share the arena unlock; 1001 to 1003 share the
			// equipment enhance unlock.
			switch (id)
			{
			case 1005:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_CULTURE);
			case 1:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_PARTNER);
			case 101:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_SKILL);
			case 201:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_ARMY);
			case 301:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_ARMY);
			case 1001:
			case 1002:
			case 1003:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_EQUIPENHANCE);
			case 1004:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_ARENA);
			case 1006:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_ANIMAL);
			case 1007:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_TALENT);
			case 401:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_ARMY);
			case 501:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_ARENA);
			case 11:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_REFINESOUL);
			case 1008:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_WORLDBOSS);
			case 601:
				return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_ARMY);
			}
			return false;
		}

		/// <summary>
		/// 消费成功后 移除物品
		/// </summary>
		/// <param name="mailItem"></param>
		public void ReleaseEntry(MailEntry mailItem)
        {
            // Removes only from the visible list; the stored dictionary and mEntries are not
            // touched here.
            this.mItems.Remove(mailItem);
        }

        /// <summary>
        /// Registers ItemsProp once per type, before any instance calls SetValue with it.
        /// </summary>
        static MailManager()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MailManager.ItemsProp = BindableProperty.Register("Items", typeof(System.Collections.IEnumerable), typeof(MailManager), new PropertyMetadata(null));
        }
    }
}

namespace MailEntries
{
    /// <summary>
    /// 道具对应的窗口
    /// </summary>
    internal class MailEntry : global::Dependency.ViewModelBase
    {
        private static readonly BindableProperty SpriteProp;

        private static readonly BindableProperty InTownProp;

        private int mTypeID;

        private Dictionary<string, string> mArgs;

        private Action<int> mDeleteCallBack;

        /// <summary>
        /// Owning manager, used by DelayClear and ActionCapture to take this entry out of the
        /// visible list.
        /// </summary>
        private MailManager Source;

        public static void Dummy()
        {
        }

        public MailEntry(MailManager source, int typeId, Dictionary<string, string> args, Action<int> deleteCallBack)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.mDeleteCallBack = deleteCallBack;
            this.Source = source;
            this.mTypeID = typeId;
            this.mArgs = args;
            this.SetValue(MailEntry.SpriteProp, this.GetIconName(typeId));
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        public void UpdateVisibility()
        {
            // InTown is Visible when IsDungeonScene() is true and Hidden otherwise. In the code
            // here it is set only once, right after each entry is built.
            if (GameGlobals.GetInstance().GetGameFlow().IsDungeonScene())
            {
                this.SetValue(MailEntry.InTownProp, App2.GuiCore.Visibility.Visible);
                return;
            }
            this.SetValue(MailEntry.InTownProp, App2.GuiCore.Visibility.Hidden);
        }

        /// <summary>
        /// 获取图标名
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string GetIconName(int id)
        {
            // Types without a case, such as 11, 401 or 501, fall to the default icon, the same one
            // used for 1006.
            switch (id)
            {
                case 1:
                    return "xinhuoban";
                case 101:
                    return "xinjineng";
                case 201:
                   return "juntuankeji";
                case 301:
                    return "juntuanhuodong";
                case 1001:
                case 1002:
                case 1003:
                    return "zhuangbei";
                case 1004://仙域排位赛
                    return "jingjichang";
                case 1005:
                    return "juese";
                case 1006: //宠物
                    return "tongyong";
                case 1007: //天赋
                    return "youjiantianfu";
                default:
                    return "tongyong";
            }
        }

        public void Show()
        {
            DebugLog.LogInfo("mail message: " + this.mTypeID);
            // Arguments alternate key and value in enumeration order. For example, {"n": "3", "m":
            // "x"} gives ["n", "3", "m", "x"].
            object[] formatArgs = new object[this.mArgs.Count * 2];
            int index = 0;
            foreach (KeyValuePair<string, string> pair in this.mArgs)
            {
                formatArgs[index++] = pair.Key;
                formatArgs[index++] = pair.Value;
            }
            // The text key is "youjianxiaoxi" followed by the type id; for example, type 1004
            // reads "youjianxiaoxi1004".
            string text = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("youjianxiaoxi" + this.mTypeID.ToString(), formatArgs);
            // Types with a case get an OK/Cancel box that can jump to a screen. Any other type,
            // such as 201 or 1008, gets a Yes/No box whose yes only removes the entry.
            switch (mTypeID)
            {
                case 101:
                    this.ShowSimpleMessageBox(text, new Action(MailEntry.OnOpenSkill));
                    break;
                case 1001:
                case 1002:
                    this.ShowSimpleMessageBox(text, new Action(MailEntry.OnOpenArmorEnchant));
                    break;
                case 1003:
                    this.ShowSimpleMessageBox(text, new Action(MailEntry.OnOpenArmor));
                    break;
                case 1005:
                    this.ShowSimpleMessageBox(text, new Action(MailEntry.OnOpenPartnerTab));
                    break;
                case 501:
                case 1004:
                    this.ShowSimpleMessageBox(text, new Action(MailEntry.OnOpenArena));
                    break;
                case 1006:
                    this.ShowSimpleMessageBox(text, new Action(MailEntry.OnOpenAnimal));
                    break;
                case 1007:
                    this.ShowSimpleMessageBox(text, new Action(MailEntry.OnOpenTalent));
                    break;
                case 11:
                    this.ShowSimpleMessageBox(text, new Action(MailEntry.OnOpenSoul));
                    break;
                case 1:
                    this.ShowSimpleMessageBox(text, new Action(MailEntry.OnOpenPartnerRecruit));
                    break;
                default:
                    GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text, MessageBox2.ButtonType.YesNo, new Action(this.DelayClear), null, null);
                    break;
            }
            // Runs as soon as the box opens, before any button is pressed, so the stored mail is
            // gone even if the player cancels.
            this.mDeleteCallBack(this.mTypeID);
        }
        private void ShowSimpleMessageBox(string context, Action action)
        {
            ActionCapture go = new ActionCapture();
            go.action = action;
            go.owner = this;

            // OK releases the entry and then navigates. Both of the other callbacks only remove
            // the entry from the list.
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBoxWithButtons(context, MessageBox2.ButtonType.OKCancel, GameGlobals.GetInstance().GetCurrentUserData().Translate("btn-qianwang", false), GameGlobals.GetInstance().GetCurrentUserData().Translate("btn-guanbi", false), new Action(go.ReleaseAndRun), new Action(DelayClear), new Action(DelayClear));
        }

        /// <summary>
        /// 跳转到技能界面
        /// </summary>
        private static void OnOpenSkill()
        {
            GameGlobals.GetInstance().GetGuiManager().OpenSkill();
        }
        /// <summary>
        /// 跳转到装备界面(附魔页)
        /// </summary>
        private static void OnOpenArmorEnchant()
        {
            // The flag is set before OpenArmor is called, so it is already set when the armor
            // window opens.
            EquipEnchantPanel.OpenArmorTabOnLoad = true;
            GameGlobals.GetInstance().GetGuiManager().OpenArmor();
        }
        /// <summary>
        /// 跳转到装备界面
        /// </summary>
        private static void OnOpenArmor()
        {
            GameGlobals.GetInstance().GetGuiManager().OpenArmor();
        }
        /// <summary>
        /// 跳转到角色界面
        /// </summary>
        private static void OnOpenPartnerTab()
        {
            GameGlobals.GetInstance().GetGuiManager().OpenPlayer(typeof(PartnerTab));
        }
        /// <summary>
        /// 跳转到竞技界面
        /// </summary>
        private static void OnOpenArena()
        {
            GameGlobals.GetInstance().GetGuiManager().OpenFightTemple(typeof(ArenaTab));
        }
        /// <summary>
        /// 跳转到宠物界面
        /// </summary>
        private static void OnOpenAnimal()
        {
            GameGlobals.GetInstance().GetGuiManager().OpenAnimal();
        }
        /// <summary>
        /// 跳转到天赋界面
        /// </summary>
        private static void OnOpenTalent()
        {
            GameGlobals.GetInstance().GetGuiManager().OpenPlayer(typeof(TalentTabPage));
        }
        /// <summary>
        /// 跳转到炼魂界面
        /// </summary>
        private static void OnOpenSoul()
        {
            GameGlobals.GetInstance().GetGuiManager().OpenSoul();
        }
        /// <summary>
        /// 跳转到伙伴招募界面
        /// </summary>
        private static void OnOpenPartnerRecruit()
        {
            GameGlobals.GetInstance().GetGuiManager().OpenPartnerRecruit();
        }

        private void DelayClear()
        {
            this.Source.ReleaseEntry(this);
        }

        static MailEntry()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // Sprite defaults to "tongyong" and InTown defaults to Visible until the constructor
            // and UpdateVisibility set them.
            MailEntry.SpriteProp = BindableProperty.Register("Sprite", typeof(string), typeof(MailEntry), new PropertyMetadata("tongyong"));
            MailEntry.InTownProp = BindableProperty.Register("InTown", typeof(App2.GuiCore.Visibility), typeof(MailEntry), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
        }

        /// <summary>
        /// Bundles the entry and its navigation action into one parameterless callback.
        /// ReleaseAndRun removes the entry first, so it is already gone from the list even if the
        /// action throws.
        /// </summary>
        private sealed class ActionCapture
        {
            public MailEntry owner;
            public Action action;
            public ActionCapture()
            {
                Bootstrapper.Bootstrap3.EnsureInitialized();
            }
            public void ReleaseAndRun()
            {
                owner.Source.ReleaseEntry(owner);
                action();
            }
        }
    }

}
