/*
 * Shows one rush buff entry as a list item, loaded by id in the constructor. It shows the entry's
 * icon and name and a requirement line whose rank is green when the player's level reaches it and
 * red otherwise. SetClickVisibility keeps the IsClick and IsNotClick properties opposite, so
 * exactly one of the two states shows.
 */
namespace App.Stages2
{
    using App;
    using App.Bindings2;
    using App.Items6;
    using App.Text2;
    using App2;
    using global::App.Bindings.Sources;
    using global::Dependency;
    using global::Localization;

    public class StageItemViewModel : ViewModelBase
    {
        public static BindableProperty IconProperty = BindableProperty.Register("Icon", typeof(string), typeof(StageItemViewModel), new PropertyMetadata(string.Empty, null));
        public static BindableProperty DescriptionProperty = BindableProperty.Register("Des", typeof(string), typeof(StageItemViewModel), new PropertyMetadata(string.Empty, null));
        public static BindableProperty NeedProperty = BindableProperty.Register("Need", typeof(string), typeof(StageItemViewModel), new PropertyMetadata(string.Empty, null));
        public static BindableProperty IsClickProperty = BindableProperty.Register("IsClick", typeof(GuiCore.Visibility), typeof(StageItemViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
        public static BindableProperty IsNotClickProperty = BindableProperty.Register("IsNotClick", typeof(GuiCore.Visibility), typeof(StageItemViewModel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
        /// <summary>
        /// Kept so callers can tell which entry this item stands for.
        /// </summary>
        public int StageId;
        public ItemInfo Stage;

        public StageItemViewModel(int stageId)
        {
            this.StageId = stageId;
            // The entry is read once, so later changes to the buff data do not refresh this item.
            this.Stage = GameGlobals.GetInstance().GetDataManager().RushBuff().GetItem(stageId).Value;
            this.SetValue(IconProperty, this.Stage.icon);
            this.SetValue(DescriptionProperty, "" + ColorPalette.DefaultColor + this.Stage.name);
            string str = "" + ColorPalette.GreenColor + this.Stage.GetRank();
            // Example: at PlayerLevel 5 and rank 8 the rank shows red; at an equal level it stays
            // green.
            if (GameGlobals.GetInstance().Rush.PlayerLevel < this.Stage.GetRank())
            {
                str = "" + ColorPalette.RedColor + this.Stage.GetRank();
            }
            // The colored rank fills the "Num" placeholder of the localized requirement text.
            this.SetValue(NeedProperty, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().Localize("chuangguan-xiaohaoxianqi"), new string[] { "Num", str.ToString() }));
        }

        public void SetClickVisibility(GuiCore.Visibility visibility)
        {
            this.SetValue(IsClickProperty, visibility);
            // Any value other than Visible makes IsNotClick Visible, so the two never both show as
            // Visible.
            if (visibility == GuiCore.Visibility.Visible)
            {
                this.SetValue(IsNotClickProperty, GuiCore.Visibility.Hidden);
            }
            else
            {
                this.SetValue(IsNotClickProperty, GuiCore.Visibility.Visible);
            }
        }
    }
}
