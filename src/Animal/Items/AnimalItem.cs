/*
 * View model for one entry in the animal list. It wraps a MountPanel and exposes its name, icon,
 * lock text and in-use marker as bindable properties. SetData stores the panel and calls Refresh,
 * which picks one of two display states from Stage. The panel view model creates these items and
 * toggles IsUse through SetUseVisibility.
 */
using App;
using App.Bindings2;
using App.Mounts;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using Localization;

namespace Animal.Items
{
    public class AnimalItem : ViewModelBase
    {
        public static BindableProperty IconName;

        public static BindableProperty HasIcon;

        public static BindableProperty HasNoIcon;

        public static BindableProperty IsUse;

        public static BindableProperty Lock;

        public static BindableProperty Name;


        /// <summary>
        /// Assign through SetData; a direct assignment leaves the bound values stale until Refresh
        /// runs.
        /// </summary>
        public MountPanel Data;

        public static void Dummy()
        {
        }

        public AnimalItem(MountPanel actorInfo)
        {
            SetData(actorInfo);
        }

        public void SetUseVisibility(GuiCore.Visibility visibility)
        {
            SetValue(IsUse, visibility);
        }

        public override string ToString()
        {
            return Data.MountId.ToString();
        }

        public void SetData(MountPanel actorInfo)
        {
            Data = actorInfo;
            Refresh();
        }

        public void Refresh()
        {
            // Stage -1 shows the name in the default color and swaps to the no-icon visual. It
            // appends "-1" to the actor table icon name and fills Lock from the "shenshou-jiesuo"
            // text, with the "lv" placeholder set to MountData's lv. Any other stage uses yellow
            // and the plain icon. Lock is written only in this branch.
            if (Data.Stage == -1)
            {
                SetValue(Name, ColorPalette.DefaultColor + Data.MountData.Value.name);
                SetValue(HasIcon, GuiCore.Visibility.Hidden);
                SetValue(HasNoIcon, GuiCore.Visibility.Visible);
                SetValue(IconName, GameGlobals.GetInstance().GetDataManager().GetActorTable().GetItem(Data.MountId).Value.icon + "-1");
                SetValue(Lock, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().GetStringTable().GetText("shenshou-jiesuo"), new string[] { "lv", Data.MountData.Value.lv.ToString() }));
            }
            else
            {
                SetValue(Name, ColorPalette.YellowColor + Data.MountData.Value.name);
                SetValue(HasIcon, GuiCore.Visibility.Visible);
                SetValue(HasNoIcon, GuiCore.Visibility.Hidden);
                SetValue(IconName, GameGlobals.GetInstance().GetDataManager().GetActorTable().GetItem(Data.MountId).Value.icon);
            }
        }

        static AnimalItem()
        {
            // Defaults match the unlocked state: icon visible, no-icon hidden, in-use marker
            // hidden.
            IconName = BindableProperty.Register("IconName", typeof(string), typeof(AnimalItem), new PropertyMetadata(null));
            HasIcon = BindableProperty.Register("HasIcon", typeof(GuiCore.Visibility), typeof(AnimalItem), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            HasNoIcon = BindableProperty.Register("HasNoIcon", typeof(GuiCore.Visibility), typeof(AnimalItem), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            IsUse = BindableProperty.Register("IsUse", typeof(GuiCore.Visibility), typeof(AnimalItem), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            Lock = BindableProperty.Register("Lock", typeof(string), typeof(AnimalItem), new PropertyMetadata("", null));
            Name = BindableProperty.Register("Name", typeof(string), typeof(AnimalItem), new PropertyMetadata("", null));
        }
    }
}
