/*
 * A view model for the world boss lucky partner window. All values are computed once in the
 * constructor through RefreshAll, and nothing subscribes to updates, so changed data shows only in
 * a new instance. Partner icons come from the first two WorldBoss.skillIds via the role table. The
 * damage bonus text and the six reward lines come from the world boss table row for the current
 * scene id.
 */
using App;
using App.Bindings2;
using App.Localization;
using App.Text2;
using global::App.Bindings.Sources;
using Config;
using global::Dependency;
using LuckyPartnerUi;
using SceneMessages;

namespace LuckyPartnerData
{
    class LuckyPartnerData2 : ViewModelBase
    {
        /// <summary>
        /// Icon name properties. Their registered default is the string "null", which stays in
        /// place when the matching id is missing.
        /// </summary>
        public static BindableProperty PartnerIcon1Property;
        public static BindableProperty PartnerIcon2Property;
        public static BindableProperty BuffDesProperty;
        public static BindableProperty Reward1Property;
        public static BindableProperty Reward2Property;
        public static BindableProperty Reward3Property;
        public static BindableProperty Reward4Property;
        public static BindableProperty Reward5Property;
        public static BindableProperty Reward6Property;

        UILuckyPartner m_panel;

        public LuckyPartnerData2(UILuckyPartner p)
        {
            m_panel = p;
            RefreshAll();
        }

        /// <summary>
        /// A missing id and an id of 0 are handled alike: the icon property is left unchanged. For
        /// example, with a single skill id only the first icon is set.
        /// </summary>
        public void RefreshPartnerIcons()
        {
            int id1 = 0, id2 = 0;
            if (GameGlobals.GetInstance().WorldBoss.skillIds.Count > 0)
            {
                id1 = GameGlobals.GetInstance().WorldBoss.skillIds[0];
            }
            if (GameGlobals.GetInstance().WorldBoss.skillIds.Count > 1)
            {
                id2 = GameGlobals.GetInstance().WorldBoss.skillIds[1];
            }
            if (id1 != 0)
            {
                SetValue(PartnerIcon1Property, GameGlobals.GetInstance().GetDataManager().GetRoleTable().GetItem(id1).Row.icon);
            }
            if (id2 != 0)
            {
                SetValue(PartnerIcon2Property, GameGlobals.GetInstance().GetDataManager().GetRoleTable().GetItem(id2).Row.icon);
            }
        }

        public void RefreshRewards()
        {
            // The world boss row is looked up by the current scene id, so every value below
            // follows the scene the game flow reports.
            SceneData item = GameGlobals.GetInstance().GetDataManager().GetWorldBossTable().GetItem(
                GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId()).Row;

            TextLocalizer msg = GameGlobals.GetInstance().GetCurrentUserData();
            
            // The bonus is the sum of the first two TuningTable20 entries, times the Logs field of
            // the referenced buff row, times 100, cut to an int before "%" is added. Example: a
            // sum of 1.5 and a field of 0.2 give 30, shown as "30%". A product of 29.9 would show
            // as "29%".
            SetValue(BuffDesProperty, msg.Localize("shijieBOSS-zhenshishanghaifujia") + ColorPalette.GreenColor + (int)((GameConstants2.TuningTable20[0] + GameConstants2.TuningTable20[1])
                *
                GameGlobals.GetInstance().GetDataManager().GetBuffTable().GetItem(item.GetAttribute19()).Row.GetLogs().ToFloat()
                * 100f
                ) + "%");

            // Each reward line is a label colour, the localized place caption, ":", the colour for
            // the reward's rank and the reward's name. Each place reads its reward id from a
            // different attribute of the scene row.
            SetValue(Reward1Property, ColorPalette.YellowColor + msg.Translate("shijieBOSS-diyiming", false) + ":" + ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute7()).Row.GetRank()) 
                + GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute7()).Row.name);
            SetValue(Reward2Property, ColorPalette.YellowColor + msg.Translate("shijieBOSS-dierming", false) + ":" + ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute8()).Row.GetRank()) 
                + GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute8()).Row.name);
            SetValue(Reward3Property, ColorPalette.YellowColor + msg.Translate("shijieBOSS-disanming", false) + ":" + ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute9()).Row.GetRank()) 
                + GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute9()).Row.name);
            SetValue(Reward4Property, ColorPalette.YellowColor + msg.Translate("shijieBOSS-qianshiming", false) + ":" + ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute10()).Row.GetRank()) 
                + GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute10()).Row.name);
            SetValue(Reward5Property, ColorPalette.RedColor + msg.Translate("shijieBOSS-zuihouyiji", false) + ":" + ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute12()).Row.GetRank()) 
                + GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute12()).Row.name);
            SetValue(Reward6Property, ColorPalette.PurpleColor + msg.Translate("shijieBOSS-xingyunjiangli", false) + ":" + ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute13()).Row.GetRank())
                + GameGlobals.GetInstance().GetDataManager().GetWorldBossRewardTable().GetItem(item.GetAttribute13()).Row.name);
        }

        /// <summary>
        /// Icons and rewards are set independently, so either refresh can also be called alone.
        /// </summary>
        public void RefreshAll()
        {
            RefreshPartnerIcons();
            RefreshRewards();
        }
        
        /// <summary>
        /// Registers the properties. The icons default to the string "null" and the texts to empty
        /// strings.
        /// </summary>
        static LuckyPartnerData2()
        {
            PartnerIcon1Property = BindableProperty.Register("PartnerIcon1", typeof(string), typeof(LuckyPartnerData2), new PropertyMetadata("null"));
            PartnerIcon2Property = BindableProperty.Register("PartnerIcon2", typeof(string), typeof(LuckyPartnerData2), new PropertyMetadata("null"));
            BuffDesProperty = BindableProperty.Register("BuffDes", typeof(string), typeof(LuckyPartnerData2), new PropertyMetadata(""));
            Reward1Property = BindableProperty.Register("Reward1", typeof(string), typeof(LuckyPartnerData2), new PropertyMetadata(""));
            Reward2Property = BindableProperty.Register("Reward2", typeof(string), typeof(LuckyPartnerData2), new PropertyMetadata(""));
            Reward3Property = BindableProperty.Register("Reward3", typeof(string), typeof(LuckyPartnerData2), new PropertyMetadata(""));
            Reward4Property = BindableProperty.Register("Reward4", typeof(string), typeof(LuckyPartnerData2), new PropertyMetadata(""));
            Reward5Property = BindableProperty.Register("Reward5", typeof(string), typeof(LuckyPartnerData2), new PropertyMetadata(""));
            Reward6Property = BindableProperty.Register("Reward6", typeof(string), typeof(LuckyPartnerData2), new PropertyMetadata(""));
        }
    }
}
