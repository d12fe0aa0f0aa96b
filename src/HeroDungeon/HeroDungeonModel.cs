/*
 * Holds hero-dungeon ranking data passed in through three setters and turns it into display
 * strings and fixed-length lists for the UI. Entries feeds RefreshSlots, which picks the top
 * player and splits entries into assist and support lists by their value field. The partners list
 * feeds partner icons, the display partner list and the best score. The batch from
 * SetRankingSource feeds the power text and total. Call RefreshSlots after SetEntries; until then
 * the slot lists and the top-player level and score still hold values from the previous batch.
 */
using System.Collections.Generic;
using App;
using App.Localization;
using App.Messages.Stats;
using App.Scenes;
using App.Tables.Lookup;
using App.Text2;
using HeroDungeons;
using ItemWrappers;
using Protocol.Ranking;
using Wire.Catalog;
using Wire.Mailbox;

namespace HeroDungeon
{
    public class HeroDungeonModel : AbstractModels.ModelBase
    {
        /// <summary>
        /// Filled by SetPartners. Entries with rank 0 are left out of the display lists, and the
        /// entry whose value is 10000 carries the best score.
        /// </summary>
        private List<RankEntry> partners = new List<RankEntry>();
        public List<RankEntry> Entries = new List<RankEntry>();
        private List<RankEntry> assistSlots = new List<RankEntry>();
        private List<RankEntry> supportSlots = new List<RankEntry>();
        private List<RankEntry> displayPartners = new List<RankEntry>();
        /// <summary>
        /// Set by RefreshSlots from the entry whose value is 1000. SetEntries clears only the name
        /// and icon, so level and score keep their old text until a new matching entry is found.
        /// </summary>
        private string topPlayerName;
        private string topPlayerLevel;
        private string topPlayerScore;
        private string topPlayerIcon;
        /// <summary>
        /// Cached by GetBestScore and left unchanged when no partner has value 10000.
        /// </summary>
        public int BestScore;
        private CatalogBatch rankingSource;

        /// <summary>
        /// True when the current scene id is HeroDungeonId, or when the instance-scene table's
        /// record for that scene has the Hero instance type. A scene with no record gives false.
        /// </summary>
        public bool IsHeroActor()
        {
            if (GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId() == HeroDungeonPanel.HeroDungeonId)
            {
                return true;
            }
            ItemRef<SceneEntry> scene = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId());
            if (scene == null)
            {
                return false;
            }
            return scene.Value.GetInstanceType() == GameDefinitions.GameConstants2.InstanceType.Hero;
        }

        public void SetPartners(MailboxBatch batch)
        {
            partners = batch.GetItems();
        }

        public void SetEntries(MailboxBatch batch)
        {
            // With the icon null, GetTopPlayerIcon returns its fixed placeholder until
            // RefreshSlots finds an entry with value 1000.
            topPlayerIcon = null;
            topPlayerName = null;
            Entries = batch.GetItems();
        }

        public void SetRankingSource(CatalogBatch batch)
        {
            rankingSource = batch;
        }

        /// <summary>
        /// Rebuilds both slot lists in place from Entries. If several entries have value 1000, the
        /// last one wins. Example: values [-1, -1, -2, 1000] give assist [e0, e1, null], support
        /// [e2, null, null], and e3 as top player.
        /// </summary>
        public void RefreshSlots()
        {
            supportSlots.Clear();
            assistSlots.Clear();
            for (int i = 0; i < Entries.Count; i++)
            {
                if (Entries[i].value == 1000)
                {
                    // The icon comes from the player table keyed by tier and is passed through
                    // ApplySex with the entry's group. AddSixtySuffix is applied later, when the
                    // icon is read.
                    topPlayerIcon = Config.GameConstants2.ApplySex(GameGlobals.GetInstance().GetDataManager().Player().GetItem(Entries[i].GetTier()).Value.icon, Entries[i].GetGroup());
                    topPlayerName = Entries[i].GetNickname();
                    topPlayerLevel = "Lv:" + Entries[i].lv.ToString();
                    topPlayerScore = Entries[i].score.ToString();
                }
                if (Entries[i].value == -1)
                {
                    assistSlots.Add(Entries[i]);
                }
                if (Entries[i].value == -2)
                {
                    supportSlots.Add(Entries[i]);
                }
            }
            // Padding only adds nulls up to three. A list with four or more matches keeps all of
            // them.
            for (int i = assistSlots.Count; i < 3; i++)
            {
                assistSlots.Add(null);
            }
            for (int i = supportSlots.Count; i < 3; i++)
            {
                supportSlots.Add(null);
            }
        }

        /// <summary>
        /// Reuses one list instance, so a list returned earlier is cleared and refilled by the next
        /// call. Always at least three items long, with nulls after the ranked partners.
        /// </summary>
        public List<RankEntry> GetDisplayPartners()
        {
            displayPartners.Clear();
            for (int i = 0; i < partners.Count; i++)
            {
                if (partners[i].rank != 0)
                {
                    displayPartners.Add(partners[i]);
                }
            }
            for (int i = displayPartners.Count; i < 3; i++)
            {
                displayPartners.Add(null);
            }
            return displayPartners;
        }

        /// <summary>
        /// Builds three reward lines from the hero-instance record for HeroDungeonId. The pairs
        /// GetDefense/GetSpeed, GetCrit/GetDodge and GetHit/GetResist are used as item id and
        /// count. Each item name is coloured by its quality, and the count follows in green.
        /// </summary>
        public List<string> GetRewardTexts()
        {
            List<string> texts = new List<string>();
            ItemRef<GameData2.ItemRecord> reward = GameGlobals.GetInstance().GetDataManager().HeroInstance().GetItem(HeroDungeonPanel.HeroDungeonId);
            LocalizedLookupTable items = GameGlobals.GetInstance().GetDataManager().Item();
            TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            string prefix = "\n\n" + localizer.Localize("yingxiongfuben-jianghuode") + "  ";
            texts.Add(prefix + ColorPalette.GetLevelColor(items.GetItem(reward.Value.GetDefense()).Value.GetQuality()) + items.GetItem(reward.Value.GetDefense()).Value.name + ColorPalette.GreenColor + " x" + reward.Value.GetSpeed());
            texts.Add(prefix + ColorPalette.GetLevelColor(items.GetItem(reward.Value.GetCrit()).Value.GetQuality()) + items.GetItem(reward.Value.GetCrit()).Value.name + ColorPalette.GreenColor + " x" + reward.Value.GetDodge());
            texts.Add(prefix + ColorPalette.GetLevelColor(items.GetItem(reward.Value.GetHit()).Value.GetQuality()) + items.GetItem(reward.Value.GetHit()).Value.name + ColorPalette.GreenColor + " x" + reward.Value.GetResist());
            return texts;
        }

        /// <summary>
        /// Uses the same rank filter as GetDisplayPartners but yields icon names, each with
        /// ApplySex and then AddSixtySuffix. Missing slots up to three get the fixed placeholder
        /// name.
        /// </summary>
        public List<string> GetPartnerIcons()
        {
            List<string> icons = new List<string>();
            for (int i = 0; i < partners.Count; i++)
            {
                if (partners[i].rank != 0)
                {
                    icons.Add(Config.GameConstants2.AddSixtySuffix(Config.GameConstants2.ApplySex(GameGlobals.GetInstance().GetDataManager().Player().GetItem(partners[i].GetTier()).Value.icon, partners[i].GetGroup())));
                }
            }
            for (int i = icons.Count; i < 3; i++)
            {
                icons.Add("kongbaitouxiang");
            }
            return icons;
        }

        public string GetTopPlayerName()
        {
            return topPlayerName;
        }

        public string GetTopPlayerLevel()
        {
            return topPlayerLevel;
        }

        public string GetTopPlayerScore()
        {
            return topPlayerScore;
        }

        public string GetTopPlayerIcon()
        {
            if (topPlayerIcon == null)
            {
                return "kongbaitouxiang";
            }
            return Config.GameConstants2.AddSixtySuffix(topPlayerIcon);
        }

        /// <summary>
        /// Returns null when no partner has value 10000. A score of 0 shows as "--". If several
        /// match, the last one sets the text.
        /// </summary>
        public string GetBestScoreText()
        {
            string text = null;
            for (int i = 0; i < partners.Count; i++)
            {
                if (partners[i].value == 10000)
                {
                    string score = partners[i].score == 0 ? "--" : partners[i].score.ToString();
                    text = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("yingxiongfuben-zuijiajinri") + "\n" + score + "\n\n\n" + GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("yingxiongfuben-youjiantishiwenzi");
                }
            }
            return text;
        }

        /// <summary>
        /// Writes the match into BestScore as a side effect, so the field is stale until this runs.
        /// </summary>
        public int GetBestScore()
        {
            for (int i = 0; i < partners.Count; i++)
            {
                if (partners[i].value == 10000)
                {
                    BestScore = partners[i].score;
                }
            }
            return BestScore;
        }

        /// <summary>
        /// Looks for the entry with value 10000. A positive rank shows the rank and score;
        /// otherwise "--" fills both. Returns null when no entry matches.
        /// </summary>
        public string GetRankText()
        {
            string text = null;
            for (int i = 0; i < Entries.Count; i++)
            {
                if (Entries[i].value == 10000)
                {
                    if (Entries[i].rank > 0)
                    {
                        text = GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", new object[] { "count", Entries[i].rank }) + "     " + Entries[i].score;
                    }
                    else
                    {
                        text = GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", new object[] { "count", "--" }) + "              --";
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Returns the internal lists, which RefreshSlots clears and refills in place.
        /// </summary>
        public List<RankEntry> GetAssistSlots()
        {
            return assistSlots;
        }

        public List<RankEntry> GetSupportSlots()
        {
            return supportSlots;
        }

        public string GetEnergyUsageText()
        {
            // The energy cost shown is GetHp of the hero-instance record for HeroDungeonId.
            return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("fuben-huolixiaohao") + ":  " + GameGlobals.GetInstance().GetDataManager().HeroInstance().GetItem(HeroDungeonPanel.HeroDungeonId).Value.GetHp();
        }

        /// <summary>
        /// Requires SetRankingSource to have been called and a stats record whose GetAttack equals
        /// instanceId. Example: defense 120 and speed 30 give "120+30"; speed 0 gives "120".
        /// </summary>
        public string GetPowerText(int instanceId)
        {
            StatsMessage stats = rankingSource.GetItems().Find(s => s.GetAttack() == instanceId);
            if (stats.GetSpeed() > 0)
            {
                return stats.GetDefense() + "+" + stats.GetSpeed();
            }
            return stats.GetDefense().ToString();
        }

        public int GetPowerTotal(int instanceId)
        {
            // Same lookup as GetPowerText, summed: 120 and 30 give 150.
            StatsMessage stats = rankingSource.GetItems().Find(s => s.GetAttack() == instanceId);
            return stats.GetDefense() + stats.GetSpeed();
        }
    }
}
