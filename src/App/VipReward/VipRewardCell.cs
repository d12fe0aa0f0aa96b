/*
 * Turns one condition record into the bindable view model for a single row of a VIP reward list.
 * The constructor copies the record's icon, quality, title and description into bound properties.
 * It then reads up to five reward id/count pairs and builds two strings from them: a one-line row
 * text and a multi-line tooltip. Public setters change the atlas, the light state and both
 * visibility flags after construction, and the static constructor registers every bound property
 * and its default first.
 */
using App.Text2;
using Client.Utilities;

namespace App.VipReward
{
    class VipRewardCell : global::Dependency.ViewModelBase
    {
        /// <summary>
        /// Localized prefix for each tooltip line. It is read once per cell from the current user's
        /// data by text key.
        /// </summary>
        string rewardLabel;
        /// <summary>
        /// This is a plain field set only by the constructor, not a bound property like the other
        /// displayed values.
        /// </summary>
        public string TooltipText;
        public VipRewardCell(App.Conditions.ConditionRecord record)
        {
            // This has to precede BuildTooltipText, otherwise the label is still null and the
            // tooltip lines come out without it.
            this.rewardLabel = App.GameGlobals.GetInstance().GetCurrentUserData().GetText("xitongxiaoxi-huodejiangli");
            this.SetValue(RewardIconProperty, record.icon);
            // Here the quality comes from GetValue7, and the rewards begin at GetValue8. This
            // record type uses different value slots from the item record used for online rewards.
            this.SetValue(QualityProperty, record.GetValue7());
            this.SetValue(LevelTitleProperty, ColorPalette.YellowColor + record.title);
            this.SetValue(DesProperty, ColorPalette.GreenColor + record.Description);
            this.TooltipText = this.BuildTooltipText(record);
            this.SetValue(RewardProperty, this.BuildRewardText(record));
        }
        public void SetItemAtlas(string atlas)
        {
            this.SetValue(ItemAtlasProperty, atlas);
        }
        /// <summary>
        /// Sets both flags together, so callers must supply both values even when only one changes.
        /// </summary>
        public void SetVisibilities(App2.GuiCore.Visibility gaoLiang, App2.GuiCore.Visibility yiLingQu)
        {
            this.SetValue(ShowGaoLiangProperty, gaoLiang);
            this.SetValue(ShowYiLingQuProperty, yiLingQu);
        }
        public void SetIsLight(bool isLight)
        {
            this.SetValue(IsLightProperty, isLight);
        }
        /// <summary>
        /// Joins the formatted pairs (8,9), (10,11), (12,13), (14,15) and (16,17) with four spaces
        /// between rewards.
        /// </summary>
        private string BuildRewardText(App.Conditions.ConditionRecord record)
        {
            string text = null;
            // If the first id, GetValue8, is 0, no reward is shown and the result is null. This
            // holds even when later pairs carry ids.
            if (record.GetValue8() != 0)
            {
                text = this.FormatReward(record.GetValue8(), record.GetValue9());
                // Later pairs are tested one by one, so zero ids in between are simply skipped.
                // For example, ids 8=A with count 1, 10=0 and 12=B with count 4 give "A 1    B 4",
                // plus colour codes.
                if (record.GetValue10() != 0)
                {
                    text = text + "    " + this.FormatReward(record.GetValue10(), record.GetValue11());
                }
                if (record.GetValue12() != 0)
                {
                    text = text + "    " + this.FormatReward(record.GetValue12(), record.GetValue13());
                }
                if (record.GetValue14() != 0)
                {
                    text = text + "    " + this.FormatReward(record.GetValue14(), record.GetValue15());
                }
                if (record.GetValue16() != 0)
                {
                    text = text + "    " + this.FormatReward(record.GetValue16(), record.GetValue17());
                }
            }
            return text;
        }
        /// <summary>
        /// Puts one reward per line, each line prefixed with rewardLabel and ": ". It uses the same
        /// first-id gate and the same pairs as BuildRewardText.
        /// </summary>
        private string BuildTooltipText(App.Conditions.ConditionRecord record)
        {
            string text = null;
            if (record.GetValue8() != 0)
            {
                text = this.rewardLabel + ": "+this.FormatReward(record.GetValue8(), record.GetValue9());
                if (record.GetValue10() != 0)
                {
                    // The temporary copy has no effect on the result. It only holds the text built
                    // so far before the next line is appended.
                    string text2 = text;
                    text = text2 + "\n" + this.rewardLabel+": " + this.FormatReward(record.GetValue10(), record.GetValue11());
                }
                if (record.GetValue12() != 0)
                {
                    string text3 = text;
                    text = text3 + "\n" + this.rewardLabel + ": " + this.FormatReward(record.GetValue12(), record.GetValue13());
                }
                if (record.GetValue14() != 0)
                {
                    string text4 = text;
                    text = text4 + "\n" + this.rewardLabel + ": " + this.FormatReward(record.GetValue14(), record.GetValue15());
                }
                if (record.GetValue16() != 0)
                {
                    string text5 = text;
                    text = text5 + "\n" + this.rewardLabel + ": " + this.FormatReward(record.GetValue16(), record.GetValue17());
                }
            }
            return text;
        }
        /// <summary>
        /// Produces the reward name, a space and the count. The colour code goes after the name
        /// when the id lies strictly between 140000 and 169999, and before it otherwise. For id
        /// 150000 and count 2, the result is name + DefaultColor + " 2"; for id 169999, the result
        /// is DefaultColor + name + " 2".
        /// </summary>
        private string FormatReward(int id, int count)
        {
            if (id > 140000 && id < 169999)
            {
                return GameHelpers.GetRewardName(id)+ColorPalette.DefaultColor+" "+count;
            }
            return ColorPalette.DefaultColor+GameHelpers.GetRewardName(id)+" "+count;
        }
        /// <summary>
        /// Binding keys assigned only in the static constructor. SetValue depends on them being
        /// registered first.
        /// </summary>
        public static App.Bindings2.BindableProperty RewardIconProperty;
        public static App.Bindings2.BindableProperty LevelTitleProperty;
        public static App.Bindings2.BindableProperty DesProperty;
        public static App.Bindings2.BindableProperty RewardProperty;
        public static App.Bindings2.BindableProperty ItemAtlasProperty;
        public static App.Bindings2.BindableProperty QualityProperty;
        public static App.Bindings2.BindableProperty IsLightProperty;
        public static App.Bindings2.BindableProperty ShowYiLingQuProperty;
        public static App.Bindings2.BindableProperty ShowGaoLiangProperty;
        /// <summary>
        /// Text values default to null, Quality to 1, IsLight to true, and both visibilities to
        /// Hidden. The names passed to Register differ from the field names; for example,
        /// RewardIconProperty is registered as "VIPRewardIcon".
        /// </summary>
        static VipRewardCell()
        {
            RewardIconProperty = App.Bindings2.BindableProperty.Register("VIPRewardIcon", typeof(string), typeof(VipRewardCell), new global::App.Bindings.Sources.PropertyMetadata(null));
            LevelTitleProperty = App.Bindings2.BindableProperty.Register("VIPLevelTitle", typeof(string), typeof(VipRewardCell), new global::App.Bindings.Sources.PropertyMetadata(null));
            DesProperty = App.Bindings2.BindableProperty.Register("VIPDes", typeof(string), typeof(VipRewardCell), new global::App.Bindings.Sources.PropertyMetadata(null));
            RewardProperty = App.Bindings2.BindableProperty.Register("VIPReward", typeof(string), typeof(VipRewardCell), new global::App.Bindings.Sources.PropertyMetadata(null));
            ItemAtlasProperty = App.Bindings2.BindableProperty.Register("ItemAtlas", typeof(string), typeof(VipRewardCell), new global::App.Bindings.Sources.PropertyMetadata(null));
            QualityProperty = App.Bindings2.BindableProperty.Register("Quality", typeof(int), typeof(VipRewardCell), new global::App.Bindings.Sources.PropertyMetadata(1));
            IsLightProperty = App.Bindings2.BindableProperty.Register("IsLight", typeof(bool), typeof(VipRewardCell), new global::App.Bindings.Sources.PropertyMetadata(true, null));
            ShowYiLingQuProperty = App.Bindings2.BindableProperty.Register("ShowYiLingQu", typeof(App2.GuiCore.Visibility), typeof(VipRewardCell), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
            ShowGaoLiangProperty = App.Bindings2.BindableProperty.Register("ShowGaoLiang", typeof(App2.GuiCore.Visibility), typeof(VipRewardCell), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
        }
    }
}
