/*
 * Turns one item record into the bindable view model for a single row of a VIP online reward list.
 * The constructor copies the record's icon, quality, title and description into bound properties.
 * It then reads up to five reward id/count pairs from the record and builds two strings from them:
 * a one-line reward text for the row and a multi-line tooltip. The public setters let the owning
 * list change the atlas, the light state and the two visibility flags afterwards. The static
 * constructor registers every bound property and its default before any instance exists.
 */
using App.Text2;
using Client.Utilities;

namespace App.VipOnlineReward
{
    class VipOnlineRewardCell : global::Dependency.ViewModelBase
    {
        /// <summary>
        /// Localized prefix for each tooltip line. It is read once per cell from the current user's
        /// data by text key.
        /// </summary>
        string rewardLabel;
        /// <summary>
        /// This is a plain field, not a bound property. It is filled only by the constructor and is
        /// not passed through SetValue like the other displayed values.
        /// </summary>
        public string TooltipText;
        public VipOnlineRewardCell(App.Items7.ItemRecord record)
        {
            // This must run before BuildTooltipText. If the order were swapped, the label would
            // still be null, and concatenating null leaves each tooltip line without its label.
            this.rewardLabel = App.GameGlobals.GetInstance().GetCurrentUserData().GetText("xitongxiaoxi-huodejiangli");
            this.SetValue(OnlineRewardIconProperty, record.icon);
            // Quality comes from GetValue5. If it is never set, the bound value stays at the
            // registered default of 1.
            this.SetValue(OnlineQualityProperty, record.GetValue5());
            this.SetValue(OnlineLevelTitleProperty, ColorPalette.YellowColor + record.title);
            this.SetValue(OnlineDesProperty, ColorPalette.GreenColor+record.Description);
            this.TooltipText = this.BuildTooltipText(record);
            this.SetValue(OnlineRewardProperty, this.BuildRewardText(record));
        }
        public void SetAtlasItem(string atlas)
        {
            this.SetValue(AtlasItemProperty, atlas);
        }
        public void SetIsLight(bool isLight)
        {
            this.SetValue(IsOnlineLightProperty, isLight);
        }
        public void SetYiLingQuVisibility(App2.GuiCore.Visibility visibility)
        {
            this.SetValue(ShowOnlineYiLingQuProperty, visibility);
        }
        public void SetGaoLiangVisibility(App2.GuiCore.Visibility visibility)
        {
            this.SetValue(ShowOnlineGaoLiangProperty, visibility);
        }
        /// <summary>
        /// Builds the single-line reward text from the record's id/count pairs (6,7), (8,9),
        /// (10,11), (12,13) and (14,15). Each reward is formatted by FormatReward and separated
        /// from the next by four spaces.
        /// </summary>
        private string BuildRewardText(App.Items7.ItemRecord record)
        {
            string text = null;
            // The first id gates the whole text. If GetValue6 is 0, the method returns null even
            // when later ids are nonzero.
            if (record.GetValue6() != 0)
            {
                text = this.FormatReward(record.GetValue6(), record.GetValue7());
                // Each later pair is checked on its own, so a zero id in the middle is skipped
                // without leaving an extra gap. For example, ids 6=A with count 2, 8=0 and 10=B
                // with count 5 give "A 2    B 5", plus colour codes.
                if (record.GetValue8() != 0)
                {
                    text = text + "    " + this.FormatReward(record.GetValue8(), record.GetValue9());
                }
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
            }
            return text;
        }
        /// <summary>
        /// Builds the same rewards as BuildRewardText, but puts one reward per line. Each line is
        /// prefixed with rewardLabel and ": ", and the same first-id gate applies.
        /// </summary>
        private string BuildTooltipText(App.Items7.ItemRecord record)
        {
            string text = null;
            if (record.GetValue6() != 0)
            {
                text = this.rewardLabel + ": "+this.FormatReward(record.GetValue6(), record.GetValue7());
                if (record.GetValue8() != 0)
                {
                    // The copy into text2 does not change the result. The line appends a newline,
                    // the label and the next formatted reward to the text built so far.
                    string text2 = text;
                    text = text2 + "\n" + this.rewardLabel + ": " + this.FormatReward(record.GetValue8(), record.GetValue9());
                }
                if (record.GetValue10() != 0)
                {
                    string text3 = text;
                    text = text3 + "\n" + this.rewardLabel + ": " + this.FormatReward(record.GetValue10(), record.GetValue11());
                }
                if (record.GetValue12() != 0)
                {
                    string text4 = text;
                    text = text4 + "\n" + this.rewardLabel + ": " + this.FormatReward(record.GetValue12(), record.GetValue13());
                }
                if (record.GetValue14() != 0)
                {
                    string text5 = text;
                    text = text5 + "\n" + this.rewardLabel + ": " + this.FormatReward(record.GetValue14(), record.GetValue15());
                }
            }
            return text;
        }
        /// <summary>
        /// Formats one reward as its name from GameHelpers followed by " " and the count. Where the
        /// colour code goes depends on the id range.
        /// </summary>
        private string FormatReward(int id, int count)
        {
            // Both bounds are exclusive, so 140000 and 169999 themselves take the second branch.
            // For id 150000 and count 3, the result is name + DefaultColor + " 3", so the name
            // keeps whatever colour precedes it. For id 1001, the result is DefaultColor + name +
            // " 3".
            if (id > 140000 && id < 169999)
            {
                return GameHelpers.GetRewardName(id)+ColorPalette.DefaultColor+" "+count;
            }
            return ColorPalette.DefaultColor+GameHelpers.GetRewardName(id)+" "+count;
        }
        /// <summary>
        /// Binding keys for this cell's displayed values. They are assigned only in the static
        /// constructor, and SetValue calls need them to be non-null.
        /// </summary>
        public static App.Bindings2.BindableProperty OnlineRewardIconProperty;
        public static App.Bindings2.BindableProperty OnlineLevelTitleProperty;
        public static App.Bindings2.BindableProperty OnlineDesProperty;
        public static App.Bindings2.BindableProperty OnlineRewardProperty;
        public static App.Bindings2.BindableProperty AtlasItemProperty;
        public static App.Bindings2.BindableProperty OnlineQualityProperty;
        public static App.Bindings2.BindableProperty IsOnlineLightProperty;
        public static App.Bindings2.BindableProperty ShowOnlineGaoLiangProperty;
        public static App.Bindings2.BindableProperty ShowOnlineYiLingQuProperty;
        /// <summary>
        /// Registers each property on this type with its value type and default. Text values
        /// default to null, OnlineQuality to 1, IsOnlineLight to true, and both visibilities to
        /// Hidden. The registered names do not match the field names; for example,
        /// OnlineDesProperty is registered as "VIPOnlineDes".
        /// </summary>
        static VipOnlineRewardCell()
        {
            OnlineRewardIconProperty = App.Bindings2.BindableProperty.Register("VIPOnlineRewardIcon", typeof(string), typeof(VipOnlineRewardCell), new global::App.Bindings.Sources.PropertyMetadata(null));
            OnlineLevelTitleProperty = App.Bindings2.BindableProperty.Register("VIPOnlineLevelTitle", typeof(string), typeof(VipOnlineRewardCell), new global::App.Bindings.Sources.PropertyMetadata(null));
            OnlineDesProperty = App.Bindings2.BindableProperty.Register("VIPOnlineDes", typeof(string), typeof(VipOnlineRewardCell), new global::App.Bindings.Sources.PropertyMetadata(null));
            OnlineRewardProperty = App.Bindings2.BindableProperty.Register("VIPOnlineReward", typeof(string), typeof(VipOnlineRewardCell), new global::App.Bindings.Sources.PropertyMetadata(null));
            AtlasItemProperty = App.Bindings2.BindableProperty.Register("AtlasItem", typeof(string), typeof(VipOnlineRewardCell), new global::App.Bindings.Sources.PropertyMetadata(null));
            OnlineQualityProperty = App.Bindings2.BindableProperty.Register("OnlineQuality", typeof(int), typeof(VipOnlineRewardCell), new global::App.Bindings.Sources.PropertyMetadata(1));
            IsOnlineLightProperty = App.Bindings2.BindableProperty.Register("IsOnlineLight", typeof(bool), typeof(VipOnlineRewardCell), new global::App.Bindings.Sources.PropertyMetadata(true, null));
            ShowOnlineGaoLiangProperty = App.Bindings2.BindableProperty.Register("ShowOnlineGaoLiang", typeof(App2.GuiCore.Visibility), typeof(VipOnlineRewardCell), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
            ShowOnlineYiLingQuProperty = App.Bindings2.BindableProperty.Register("ShowOnlineYiLingQu", typeof(App2.GuiCore.Visibility), typeof(VipOnlineRewardCell), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
        }
    }
}
