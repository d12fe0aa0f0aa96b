/*
 * Builds the heading and the clear marker for rush stage 1, 2 or 3, based on Rush.CurrentStage.
 * The marker shows when the current stage is past this number or is -1. Stage 1 also shows it when
 * the value is -2, and stage 3 shows it only when the value is -1. Any other stageNum leaves the
 * marker at its default, Hidden.
 */
namespace App.StageNums
{
    using App;
    using App.Bindings2;
    using App.Localization;
    using App.Text2;
    using App2;
    using global::App.Bindings.Sources;
    using global::Dependency;
    using global::Localization;

    public class StageNumViewModel : ViewModelBase
    {
        public static BindableProperty Num1Property = BindableProperty.Register("Num1", typeof(string), typeof(StageNumViewModel), new PropertyMetadata(string.Empty, null));
        /// <summary>
        /// This one property holds the clear marker for every stage number, not only stage 1.
        /// </summary>
        public static BindableProperty StageNum1ClearProperty = BindableProperty.Register("StageNum1Clear", typeof(GuiCore.Visibility), typeof(StageNumViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));

        public StageNumViewModel(int stageNum)
        {
            if (stageNum == 1)
            {
                // Example: with CurrentStage 3, stage 1 and stage 2 show the marker and stage 3
                // does not.
                if ((GameGlobals.GetInstance().Rush.CurrentStage > stageNum) || (GameGlobals.GetInstance().Rush.CurrentStage == -1L))
                {
                    this.SetValue(StageNum1ClearProperty, GuiCore.Visibility.Visible);
                }
                else if (GameGlobals.GetInstance().Rush.CurrentStage == -2L)
                {
                    this.SetValue(StageNum1ClearProperty, GuiCore.Visibility.Visible);
                }
                else
                {
                    this.SetValue(StageNum1ClearProperty, GuiCore.Visibility.Hidden);
                }
            }
            else if (stageNum == 2)
            {
                // Unlike stage 1, the value -2 leaves stage 2 hidden.
                if ((GameGlobals.GetInstance().Rush.CurrentStage > stageNum) || (GameGlobals.GetInstance().Rush.CurrentStage == -1L))
                {
                    this.SetValue(StageNum1ClearProperty, GuiCore.Visibility.Visible);
                }
                else
                {
                    this.SetValue(StageNum1ClearProperty, GuiCore.Visibility.Hidden);
                }
            }
            else if (stageNum == 3)
            {
                if (GameGlobals.GetInstance().Rush.CurrentStage == -1L)
                {
                    this.SetValue(StageNum1ClearProperty, GuiCore.Visibility.Visible);
                }
                else
                {
                    this.SetValue(StageNum1ClearProperty, GuiCore.Visibility.Hidden);
                }
            }
            TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
            // The "Num" placeholder in the localized text is replaced with the stage number.
            string str = LocaleHelper.FormatPlaceholders(localizer.Localize("chuangguan-zhanshu"), new string[] { "Num", stageNum.ToString() });
            this.SetValue(Num1Property, "" + ColorPalette.DefaultColor + str);
        }
    }
}
