/*
 * Builds the bindings for the island reward tab: the best player on each of the three islands, the
 * local player's score on each, the reward list for one chosen island and a list of battle result
 * lines. Initialize must run first because it stores the best-player texts that BuildRewards reads
 * for ranked rows, binds both lists and fills the records. BuildRewards reads one of three reward
 * tables and turns each row into a RewardItem with up to three reward lines. The records list is
 * refilled on each record message until Dispose drops the subscription.
 */
namespace IslandRewardModel {
    using System;
    using System.Collections.Generic;
    using App;
    using App.Bindings2;
    using App.Collections;
    using App.Events.Groups;
    using App.Localization;
    using App.Protocol.Stats;
    using App.Rankings;
    using App.Text2;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using Client.Utilities;
    using global::Dependency;
    using Game.Players2;
    using Game.Scores;
    using Messages;
    using Models.Badge;
    using RewardItems;
    using Text;
    using UiText;

    internal class IslandRewardViewModel : ViewModelBase, IDisposable {
        public static BindableProperty RewardCountText;
        public static BindableProperty BestDescription;
        public static BindableProperty BestName;
        public static BindableProperty BestScore;
        public static BindableProperty MyScore;
        public static BindableProperty Rewards;
        public static BindableProperty Records;
        /// <summary>
        /// Both lists are bound once in Initialize and then cleared and refilled in place.
        /// </summary>
        private ObservableList<RewardItem> rewards;
        private ObservableList<TextLabel> records;
        /// <summary>
        /// Best-player texts from the init event; BuildRewards indexes its labels by island number,
        /// so it stays null until Initialize has run.
        /// </summary>
        private TextCollection bestTexts;
        private SubscriptionGroup subscriptions;

        public IslandRewardViewModel() {
            rewards = new ObservableList<RewardItem>();
            records = new ObservableList<TextLabel>();
            subscriptions = new SubscriptionGroup();
            subscriptions.SubscribeDefault(MessageKeys.IslandRecord, new Action<ArmyEvent>(OnRecords));
        }

        public void Dispose() {
            subscriptions.UnsubscribeAll();
        }

        /// <summary>
        /// Reads the init event as a BadgeRecord. For each best-player name, an empty name shows
        /// "--" in both columns; otherwise the name and its code are shown. Lines take the three
        /// colours in order, one per name, and Substring drops the final newline from each column
        /// before binding.
        /// </summary>
        public void Initialize(ArmyEvent e) {
            SetValue(Rewards, rewards);
            SetValue(Records, records);
            TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
            TextCollection texts = (e as BadgeRecord).Texts;
            bestTexts = texts;
            string description = localizer.Localize("jinyindao-jinkuang") + "\n" + localizer.Localize("jinyindao-yinkuang") + "\n" + localizer.Localize("jinyindao-tongkuang");
            string names = ColorPalette.DefaultColor;
            string scores = "";
            string[] colors = new string[] { ColorPalette.YellowColor, ColorPalette.PurpleColor, ColorPalette.CyanColor };
            for (int i = 0; i < texts.GetNames().Count; i++) {
                if (string.IsNullOrEmpty(texts.GetNames()[i])) {
                    names = names + colors[i] + "--\n";
                    scores = scores + colors[i] + "--\n";
                } else {
                    names = names + colors[i] + texts.GetNames()[i] + "\n";
                    scores = string.Concat(new object[] { scores, colors[i], texts.GetCodes()[i], "\n" });
                }
            }
            SetValue(BestDescription, description);
            SetValue(BestName, names.Substring(0, names.Length - 1));
            SetValue(BestScore, scores.Substring(0, scores.Length - 1));
            StatsMessage stats = GameGlobals.GetInstance().GetLocalPlayerState().Skins;
            // The claimed count is capped at 3 for the "n/3" text; for example, Stat12 = 5 shows
            // 3/3.
            int count = Math.Min(3, stats.Stat12);
            SetValue(RewardCountText, string.Concat(new object[] { ColorPalette.YellowColor, count, "/", 3 }));
            // Each line shows the live score from GetCurrentScore, using Stat7, Stat8 and Stat9
            // for islands 0, 1 and 2.
            string myScore = string.Concat(new object[] { localizer.Localize("jinyindao-jinkuang"), "      ", GetCurrentScore(0, stats.Stat7), "\n", localizer.Localize("jinyindao-yinkuang"), "      ", GetCurrentScore(1, stats.Stat8), "\n", localizer.Localize("jinyindao-tongkuang"), "      ", GetCurrentScore(2, stats.Stat9) });
            SetValue(MyScore, myScore);
            OnRecords(null);
        }

        /// <summary>
        /// Returns the stored score unless Stat13 equals island + 1. For that island, one point is
        /// added per whole minute since Stat14 on the server clock. Example: score 40, server time
        /// 1000 and Stat14 700 gives 40 + 300 / 60 = 45.
        /// </summary>
        private int GetCurrentScore(int island, int score) {
            StatsMessage stats = GameGlobals.GetInstance().GetLocalPlayerState().Skins;
            if (island + 1 != stats.Stat13) {
                return score;
            }
            return score + (GameGlobals.GetInstance().GetLocalLogic().GetServerTime() - stats.Stat14) / 60;
        }

        /// <summary>
        /// Rebuilds the list for island 0, 1 or 2 from that island's table; any other value leaves
        /// it empty. Each row adds up to three reward-name-and-amount pairs, each only when its id
        /// is positive, separated by newlines. Type 2 rows append the island's best-player label
        /// and count as earned only when that label equals the local player's name and status flag
        /// 1001 is set. Other rows use CanClaim against the island's score stat.
        /// </summary>
        public void BuildRewards(int island) {
            StatsMessage stats = GameGlobals.GetInstance().GetLocalPlayerState().Skins;
            rewards.Clear();
            switch (island) {
                case 0: {
                    List<ScoreRecord> rows = GameGlobals.GetInstance().GetDataManager().GetGoldRewardTable().GetAll();
                    for (int i = 0; i < rows.Count; i++) {
                        string reward = "";
                        if (rows[i].GetStat5() > 0) {
                            reward = string.Concat(reward, GameHelpers.GetRewardName(rows[i].GetStat5()), rows[i].GetStat6());
                        }
                        if (rows[i].GetStat7() > 0) {
                            reward = string.Concat(new object[] { reward, "\n", GameHelpers.GetRewardName(rows[i].GetStat7()), rows[i].GetStat8() });
                        }
                        if (rows[i].GetStat9() > 0) {
                            reward = string.Concat(new object[] { reward, "\n", GameHelpers.GetRewardName(rows[i].GetStat9()), rows[i].GetStat10() });
                        }
                        RewardItem item;
                        if (rows[i].type == 2) {
                            reward = reward + "\n" + bestTexts.GetLabels()[island];
                            bool isMine = bestTexts.GetLabels()[island] == GameGlobals.GetMainPlayer().GetInfo().Name && GameGlobals.GetInstance().GetLocalPlayerState().Status.IsSet(1001);
                            item = new RewardItem(rows[i].name, reward, GetCurrentScore(0, stats.Stat7), rows[i].score, isMine, true);
                        } else {
                            // Eligibility compares the stored Stat7 with the row score, while the
                            // progress bar gets the live score from GetCurrentScore.
                            item = new RewardItem(rows[i].name, reward, GetCurrentScore(0, stats.Stat7), rows[i].score, CanClaim(rows[i].score, stats.Stat7), false);
                        }
                        rewards.Add(item);
                    }
                    break;
                }
                case 1: {
                    // This table exposes the same three id and amount pairs under other accessor
                    // names: GetWeight with GetBonusPoints, GetMinScore with GetMaxScore, and
                    // GetRoundIndex with GetTierIndex.
                    List<ScoreEntry> rows = GameGlobals.GetInstance().GetDataManager().GetSilverRewardTable().GetAll();
                    for (int i = 0; i < rows.Count; i++) {
                        string reward = "";
                        if (rows[i].GetWeight() > 0) {
                            reward = string.Concat(reward, GameHelpers.GetRewardName(rows[i].GetWeight()), rows[i].GetBonusPoints());
                        }
                        if (rows[i].GetMinScore() > 0) {
                            reward = string.Concat(new object[] { reward, "\n", GameHelpers.GetRewardName(rows[i].GetMinScore()), rows[i].GetMaxScore() });
                        }
                        if (rows[i].GetRoundIndex() > 0) {
                            reward = string.Concat(new object[] { reward, "\n", GameHelpers.GetRewardName(rows[i].GetRoundIndex()), rows[i].GetTierIndex() });
                        }
                        RewardItem item;
                        if (rows[i].type == 2) {
                            reward = reward + "\n" + bestTexts.GetLabels()[island];
                            bool isMine = bestTexts.GetLabels()[island] == GameGlobals.GetMainPlayer().GetInfo().Name && GameGlobals.GetInstance().GetLocalPlayerState().Status.IsSet(1001);
                            item = new RewardItem(rows[i].name, reward, GetCurrentScore(1, stats.Stat8), rows[i].score, isMine, true);
                        } else {
                            item = new RewardItem(rows[i].name, reward, GetCurrentScore(1, stats.Stat8), rows[i].score, CanClaim(rows[i].score, stats.Stat8), false);
                        }
                        rewards.Add(item);
                    }
                    break;
                }
                case 2: {
                    List<PlayerRecord> rows = GameGlobals.GetInstance().GetDataManager().GetCopperRewardTable().GetAll();
                    for (int i = 0; i < rows.Count; i++) {
                        string reward = "";
                        if (rows[i].GetStat5() > 0) {
                            reward = string.Concat(reward, GameHelpers.GetRewardName(rows[i].GetStat5()), rows[i].GetStat6());
                        }
                        if (rows[i].GetStat7() > 0) {
                            reward = string.Concat(new object[] { reward, "\n", GameHelpers.GetRewardName(rows[i].GetStat7()), rows[i].GetStat8() });
                        }
                        if (rows[i].GetStat9() > 0) {
                            reward = string.Concat(new object[] { reward, "\n", GameHelpers.GetRewardName(rows[i].GetStat9()), rows[i].GetStat10() });
                        }
                        RewardItem item;
                        if (rows[i].type == 2) {
                            reward = reward + "\n" + bestTexts.GetLabels()[island];
                            bool isMine = bestTexts.GetLabels()[island] == GameGlobals.GetMainPlayer().GetInfo().Name && GameGlobals.GetInstance().GetLocalPlayerState().Status.IsSet(1001);
                            item = new RewardItem(rows[i].name, reward, GetCurrentScore(2, stats.Stat9), rows[i].score, isMine, true);
                        } else {
                            item = new RewardItem(rows[i].name, reward, GetCurrentScore(2, stats.Stat9), rows[i].score, CanClaim(rows[i].score, stats.Stat9), false);
                        }
                        rewards.Add(item);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Once status flag 1001 is set nothing is claimable; otherwise a row is claimable when the
        /// score reaches the requirement, so 50 against 50 is true.
        /// </summary>
        private bool CanClaim(int required, int current) {
            if (GameGlobals.GetInstance().GetLocalPlayerState().Status.IsSet(1001)) {
                return false;
            }
            return current >= required;
        }

        /// <summary>
        /// Walks the player's message list from last to first, so the bound lines come out in
        /// reverse order. The localization key is the base key with the entry's code appended, so
        /// each code needs its own text. The time argument is the seconds elapsed since the entry,
        /// by the server clock.
        /// </summary>
        private void OnRecords(ArmyEvent e) {
            records.Clear();
            List<App.Scores3.ScoreEntry> entries = GameGlobals.GetInstance().GetLocalPlayerState().Messages;
            for (int i = entries.Count - 1; i >= 0; i--) {
                App.Scores3.ScoreEntry entry = entries[i];
                string text = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("jinyindao-zhandoujieguoshuoming" + entry.Code, new object[] { "time", GameHelpers.FormatSeconds(GameGlobals.GetInstance().GetLocalLogic().GetServerTime() - entry.time), "name", entry.Text, "score", entry.score, "island", GetIslandName(entry.Mode) });
                records.Add(new TextLabel(text));
            }
        }

        /// <summary>
        /// Maps islands 0, 1 and 2 to their localized names; any other value falls back to island
        /// 2's name, like the frame icon choice in IslandSlot2.
        /// </summary>
        private string GetIslandName(int island) {
            switch (island) {
                case 2:
                    return GameGlobals.GetInstance().GetCurrentUserData().Localize("jinyindao-tongkuang");
                case 1:
                    return GameGlobals.GetInstance().GetCurrentUserData().Localize("jinyindao-yinkuang");
                case 0:
                    return GameGlobals.GetInstance().GetCurrentUserData().Localize("jinyindao-jinkuang");
                default:
                    return GameGlobals.GetInstance().GetCurrentUserData().Localize("jinyindao-tongkuang");
            }
        }

        /// <summary>
        /// RewardCountText is registered under "Count", BestDescription under "BestDes" and
        /// ExpValue-style renames apply only to these two here; the other names match their fields.
        /// </summary>
        static IslandRewardViewModel() {
            RewardCountText = BindableProperty.Register("Count", typeof(string), typeof(IslandRewardViewModel), new PropertyMetadata(""));
            BestDescription = BindableProperty.Register("BestDes", typeof(string), typeof(IslandRewardViewModel), new PropertyMetadata(""));
            BestName = BindableProperty.Register("BestName", typeof(string), typeof(IslandRewardViewModel), new PropertyMetadata(""));
            BestScore = BindableProperty.Register("BestScore", typeof(string), typeof(IslandRewardViewModel), new PropertyMetadata(""));
            MyScore = BindableProperty.Register("MyScore", typeof(string), typeof(IslandRewardViewModel), new PropertyMetadata(""));
            Rewards = BindableProperty.Register("Rewards", typeof(ObservableList<RewardItem>), typeof(IslandRewardViewModel), new PropertyMetadata(null));
            Records = BindableProperty.Register("Records", typeof(ObservableList<TextLabel>), typeof(IslandRewardViewModel), new PropertyMetadata(null));
        }
    }
}
