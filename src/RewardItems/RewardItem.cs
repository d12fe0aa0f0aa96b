/*
 * One row of the island reward list: it shows the reward's name and text, a marker when the reward
 * is earned, and a progress bar whose width is bound through ExpValue. The bar is hidden for
 * ranked rows and whenever status flag 1001 is not set. Otherwise its width scales the current
 * score against the required score, up to 120.
 */
namespace RewardItems {
    using System;
    using App;
    using App.Bindings2;
    using App.Text2;
    using global::App.Bindings.Sources;
    using global::Dependency;
    using Visibility = App2.GuiCore.Visibility;

    internal class RewardItem : ViewModelBase {
        /// <summary>
        /// Full bar width, used when the requirement is zero or already met.
        /// </summary>
        private const int MaxExpWidth = 120;
        public static BindableProperty RewardName;
        public static BindableProperty Reward;
        public static BindableProperty HaveReward;
        public static BindableProperty HaveExp;
        public static BindableProperty HaveScore;
        public static BindableProperty ExpValue;

        public RewardItem(string name, string reward, int current, int required, bool haveReward = false, bool isRanked = false) {
            SetValue(RewardName, ColorPalette.YellowColor + name);
            SetValue(Reward, ColorPalette.DefaultColor + reward);
            if (haveReward) {
                SetValue(HaveReward, Visibility.Visible);
            } else {
                SetValue(HaveReward, Visibility.Hidden);
            }
            if (isRanked) {
                SetValue(HaveExp, Visibility.Hidden);
                return;
            }
            if (!GameGlobals.GetInstance().GetLocalPlayerState().Status.IsSet(1001)) {
                SetValue(HaveExp, Visibility.Hidden);
                return;
            }
            SetValue(HaveExp, Visibility.Visible);
            // A score of zero or less gives an empty bar and hides the score line.
            if (current <= 0) {
                SetValue(ExpValue, 0);
                SetValue(HaveScore, Visibility.Hidden);
                return;
            }
            if (required == 0) {
                SetValue(HaveScore, Visibility.Visible);
                SetValue(ExpValue, MaxExpWidth);
                return;
            }
            if (current >= required) {
                SetValue(HaveScore, Visibility.Visible);
                SetValue(ExpValue, MaxExpWidth);
                return;
            }
            SetValue(HaveScore, Visibility.Visible);
            // Partial progress is scaled to the full width and floored at 9 so a small score still
            // shows: 30 of 100 gives 36, while 5 of 100 gives 6, which is raised to 9.
            int width = (int)((float)current / required * MaxExpWidth);
            SetValue(ExpValue, Math.Max(width, 9));
        }

        static RewardItem() {
            RewardName = BindableProperty.Register("RewardName", typeof(string), typeof(RewardItem), new PropertyMetadata(""));
            Reward = BindableProperty.Register("Reward", typeof(string), typeof(RewardItem), new PropertyMetadata(""));
            HaveReward = BindableProperty.Register("HaveReward", typeof(Visibility), typeof(RewardItem), new PropertyMetadata(Visibility.Hidden));
            HaveExp = BindableProperty.Register("HaveExp", typeof(Visibility), typeof(RewardItem), new PropertyMetadata(Visibility.Hidden));
            HaveScore = BindableProperty.Register("HaveScore", typeof(Visibility), typeof(RewardItem), new PropertyMetadata(Visibility.Hidden));
            ExpValue = BindableProperty.Register("Exp", typeof(int), typeof(RewardItem), new PropertyMetadata(0));
        }
    }
}
