/*
 * Fills the activity share screen shown by ShareShowOffPage. It picks which share element to show
 * from the SDK version, sizes the background to a 16:9 strip, and looks up the player's place in
 * the sorted friend list to set the rank, rank badge, battle count, level and profession. It then
 * fills up to six partner slots from the local task list. Each slot is four parallel bindable
 * properties (visibility, icon, star text, star visibility), reached by index through four arrays
 * built in the constructor. HideShareIcons is the only later change, and the page calls it before
 * taking its screenshot.
 */
using System;
using System.Collections.Generic;
using App.Bindings2;
using App.Endpoints;
using App.Messages.Mail;
using App.Player.Profile;
using App.Player.Vitals;
using Client.Utilities;

namespace App.ShareModels
{
    /// <summary>
    /// 活动分享的界面的Model
    /// </summary>
    class ShareRankModel : global::Dependency.ViewModelBase, IDisposable
    {
        /// <summary>
        /// Set from GetFlags() of the matched friend entry; it keeps 1 when the player is not
        /// found.
        /// </summary>
        public static BindableProperty BattleNum = BindableProperty.Register("BattleNum", typeof(int), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(1));
        public static BindableProperty IconDi = BindableProperty.Register("IconDi", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        /// <summary>
        /// The player's 1-based position in the sorted friend list, which also chooses the badge in
        /// IconDi.
        /// </summary>
        public static BindableProperty RankNum = BindableProperty.Register("RankNum", typeof(int), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(1));
        public static BindableProperty QQIcon = BindableProperty.Register("QQIcon", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty QQName = BindableProperty.Register("QQName", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty Lv = BindableProperty.Register("Lv", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty Job = BindableProperty.Register("Job", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        /// <summary>
        /// The constructor sets QQShare and WeiXinShare opposite to each other, so exactly one
        /// starts visible; HideShareIcons hides both.
        /// </summary>
        public static BindableProperty QQShare = BindableProperty.Register("QQShare", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
        public static BindableProperty WeiXinShare = BindableProperty.Register("WeiXinShare", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        /// <summary>
        /// A height in pixels, derived from the screen width in the constructor.
        /// </summary>
        public static readonly BindableProperty BgHeight = BindableProperty.Register("BgHeight", typeof(int), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(1));

        /// <summary>
        /// Each slot's Panter property starts Collapsed and its HaveStarIcon property starts
        /// Hidden. The constructor changes only the slots it fills, so unused slots stay out of
        /// view.
        /// </summary>
        public static BindableProperty Panter1 = BindableProperty.Register("panter1", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Collapsed));
        public static BindableProperty ItemIcon1 = BindableProperty.Register("ItemIcon1", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty StarIcon1 = BindableProperty.Register("StarIcon1", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty HaveStarIcon1 = BindableProperty.Register("HaveStarIcon1", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

        public static BindableProperty Panter2 = BindableProperty.Register("panter2", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Collapsed));
        public static BindableProperty ItemIcon2 = BindableProperty.Register("ItemIcon2", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty StarIcon2 = BindableProperty.Register("StarIcon2", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty HaveStarIcon2 = BindableProperty.Register("HaveStarIcon2", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

        public static BindableProperty Panter3 = BindableProperty.Register("panter3", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Collapsed));
        public static BindableProperty ItemIcon3 = BindableProperty.Register("ItemIcon3", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty StarIcon3 = BindableProperty.Register("StarIcon3", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty HaveStarIcon3 = BindableProperty.Register("HaveStarIcon3", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));


        public static BindableProperty Panter4 = BindableProperty.Register("panter4", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Collapsed));
        public static BindableProperty ItemIcon4 = BindableProperty.Register("ItemIcon4", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty StarIcon4 = BindableProperty.Register("StarIcon4", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty HaveStarIcon4 = BindableProperty.Register("HaveStarIcon4", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

        public static BindableProperty Panter5 = BindableProperty.Register("panter5", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Collapsed));
        public static BindableProperty ItemIcon5 = BindableProperty.Register("ItemIcon5", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty StarIcon5 = BindableProperty.Register("StarIcon5", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty HaveStarIcon5 = BindableProperty.Register("HaveStarIcon5", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

        public static BindableProperty Panter6 = BindableProperty.Register("panter6", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Collapsed));
        public static BindableProperty ItemIcon6 = BindableProperty.Register("ItemIcon6", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty StarIcon6 = BindableProperty.Register("StarIcon6", typeof(string), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty HaveStarIcon6 = BindableProperty.Register("HaveStarIcon6", typeof(App2.GuiCore.Visibility), typeof(ShareRankModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));


        private EndpointSet pvpInfo;

        private int platformType;

        /// <summary>
        /// The constructor replaces this with the task list from the local player state, and the
        /// entries map in order onto slots 1 to 6.
        /// </summary>
        public List<Vitals2> TaskEntries = new List<Vitals2>();

        /// <summary>
        /// The four arrays list the slot properties in slot order, so index i in each array refers
        /// to the same slot. Each array has six entries.
        /// </summary>
        private BindableProperty[] PanterArr;
        private BindableProperty[] ItemIconArr;
        private BindableProperty[] StarIconArr;
        private BindableProperty[] HaveStarIconArr;

        public bool IsWeiXinPlatform
        {
            // True only when SdkVersion is 17 or 19.
            get { return GameGlobals.GetInstance().GetPlatformManager().SdkVersion == 17 || GameGlobals.GetInstance().GetPlatformManager().SdkVersion == 19; } 
        }

        public ShareRankModel()
        {
            PanterArr = new BindableProperty[]
            { 
                Panter1,
                Panter2,
                Panter3,
                Panter4,
                Panter5,
                Panter6,
            };

            ItemIconArr = new BindableProperty[]
            {
                ItemIcon1,
                ItemIcon2,
                ItemIcon3,
                ItemIcon4,
                ItemIcon5,
                ItemIcon6,
            };

            StarIconArr = new BindableProperty[]
            { 
                StarIcon1,
                StarIcon2,
                StarIcon3,
                StarIcon4,
                StarIcon5,
                StarIcon6,
            };

            HaveStarIconArr = new BindableProperty[]
            {
                HaveStarIcon1,
                HaveStarIcon2,
                HaveStarIcon3,
                HaveStarIcon4,
                HaveStarIcon5,
                HaveStarIcon6,
            };

            platformType = GameGlobals.GetInstance().GetPlatformManager().SdkVersion;

            // On SDK 17 or 19, QQShare is shown; on every other version, WeiXinShare is shown.
            if (IsWeiXinPlatform)
            {
                SetValue(QQShare, App2.GuiCore.Visibility.Visible);
                SetValue(WeiXinShare, App2.GuiCore.Visibility.Hidden);
            }
            else
            {
                SetValue(QQShare, App2.GuiCore.Visibility.Hidden);
                SetValue(WeiXinShare, App2.GuiCore.Visibility.Visible);
            }
            int bagWidth = Gui.GuiManager.ScreenWidth;
            // Keeps a 16:9 ratio to the screen width and truncates the result. A width of 1280
            // gives 720, and a width of 1000 gives 9000 / 16 = 562.5, stored as 562.
            int height = (int)(9.0f * bagWidth / 16);//裁剪截屏
            SetValue(BgHeight, height);

            // The player's own endpoint data. Primary.Port identifies the player in the friend
            // list, Primary.Label supplies the avatar, and Primary.Host supplies the displayed
            // name.
            pvpInfo = GameGlobals.GetInstance().SocialAndWhisper.PlayerData;
            List<MailMessage> recentList = GameGlobals.GetInstance().SocialAndWhisper.SortedFriends;
            MailMessage sc = null;
            // If the player's id is not found in the recent list, the rank stays 1, and
            // BattleNum, Lv and Job keep their defaults.
            int birdId = 1;
            // Compares Primary.Port with each entry's GetTitle() in list order. The first match
            // wins, so with duplicate titles the earliest entry sets the rank; a match at index 2
            // gives rank 3.
            for (int i = 0; i < recentList.Count; i++)
            {
                if (string.Equals(pvpInfo.Primary.Port, recentList[i].GetTitle()))
                {
                    sc = recentList[i];
                    birdId = i + 1;
                    break;
                }
            }
            if (sc != null)
            {
                SetValue(BattleNum, sc.GetFlags());
                SetValue(Lv, "LV" + sc.Level);
                int senderId = sc.GetSenderId();
                // The profession table is keyed by the entry's GetSenderId(), and the row's name
                // becomes the Job text.
                SetValue(Job, GameGlobals.GetInstance().GetDataManager().GetProfessionTable().GetItem(senderId).itemBase.GetName());
            }

            SetValue(QQIcon, pvpInfo.Primary.Label);//头像
            // Ranks 1, 2 and 3 each get their own badge; rank 4 and above share the fallback
            // badge.
            SetValue(IconDi, GetRankIconName(birdId));
            SetValue(RankNum, birdId);
            // Names longer than 8 characters are cut to 7 characters plus an ellipsis, so the
            // shown text is 8 characters long.
            SetValue(QQName, TruncateWithEllipsis(pvpInfo.Primary.Host, 8));
            TaskEntries = GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
            // Drops the first entry whose GetHealth() equals MinRoleId and then stops, so at most
            // one entry is removed; a second matching entry would stay and take a slot.
            for (int i = 0; i < TaskEntries.Count; i++)
            {
                if (TaskEntries[i].GetHealth() == GameConstants.GameConstants2.MinRoleId)
                {
                    TaskEntries.Remove(TaskEntries[i]);
                    break;
                }
            }
            // Entry i fills slot i + 1. The slot becomes visible, its icon comes from the hero
            // table row keyed by GetHealth(), and the same key selects the partner profile in
            // Partners.
            for (int i = 0; i < TaskEntries.Count; i++)
            {
                SetValue(PanterArr[i], App2.GuiCore.Visibility.Visible);
                string iconUrl = GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(TaskEntries[i].GetHealth()).itemBase.icon;
                SetValue(ItemIconArr[i], iconUrl);
                PlayerProfile2 show = GameGlobals.GetInstance().GetLocalPlayerState().Partners[TaskEntries[i].GetHealth()];
                // A level of 0 or below leaves the star text empty and the star hidden; a positive
                // level shows GetStarText for that level.
                if (show.GetLevel() > 0)
                {
                    SetValue(StarIconArr[i], GameHelpers.GetStarText(show.GetLevel()));
                    SetValue(HaveStarIconArr[i], App2.GuiCore.Visibility.Visible);
                }
            }

        }

        /// <summary>
        /// Returns the text unchanged when its length is at most size. Otherwise it keeps the first
        /// size - 1 characters and appends "…", so with size 8 "abcdefghij" becomes "abcdefg…".
        /// </summary>
        public string TruncateWithEllipsis(string qq, int size)
        {
            string head = qq;
            if (head.Length <= size)
            {
                return head;
            }
            else
            {
                string str = qq.Substring(0, size - 1);
                str += "…";
                return str;
            }
        }

        /// <summary>
        /// Maps a 1-based rank to a badge sprite name; any value other than 1, 2 or 3, including 0
        /// and negatives, returns the fallback name.
        /// </summary>
        public string GetRankIconName(int rank)
        {
            switch (rank)
            {
                case 1:
                    return "pingtaihaoyouguanxilian-diyiming-di";
                case 2:
                    return "pingtaihaoyouguanxilian-dierming-di";
                case 3:
                    return "pingtaihaoyouguanxilian-disanming-di";
                default:
                    return "pingtaihaoyouguanxilian-qitapaiming-di";
            }
        }

        /// <summary>
        /// Called by ShareShowOffPage at the start of its share coroutine, one second before the
        /// screenshot is saved.
        /// </summary>
        public void HideShareIcons()
        {
            SetValue(QQShare, App2.GuiCore.Visibility.Hidden);
            SetValue(WeiXinShare, App2.GuiCore.Visibility.Hidden);
        }

        public void Dispose()
        {}

    }
}
